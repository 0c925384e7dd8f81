/*
 * Animates a uniform local scale toward targetScale with a spring stepped in ManagedUpdate, while
 * FixedUpdate applies drag. It sleeps once x is within 0.01 of the target and velocity is under
 * 0.01. AddForce adds an impulse and wakes it.
 */
using UnityEngine;

public class PhysicsScaler : ManagedUpdateObject
{
	public bool IsSleeping
	{
		get
		{
			return this.isSleeping;
		}
		set
		{
			this.isSleeping = value;
		}
	}

	public override void ManagedUpdate()
	{
		// Only x is compared. All three axes receive the same velocity, so y and z follow x.
		if (Mathf.Abs(this.targetScale - base.transform.localScale.x) > 0.01f)
		{
			this.isSleeping = false;
		}
		else if (Mathf.Abs(this.scaleVelocity) < 0.01f)
		{
			this.isSleeping = true;
		}
		if (this.isSleeping)
		{
			return;
		}
		this.cappedTime = Mathf.Clamp(Time.deltaTime, 0f, 0.05f);
		// The spring pull is limited to ±clampedSpringDelta, which defaults to float max and so
		// effectively has no limit.
		this.scaleVelocity += Mathf.Clamp(this.targetScale - base.transform.localScale.x, -this.clampedSpringDelta, this.clampedSpringDelta) * this.spring * this.cappedTime;
		base.transform.localScale += this.scaleVelocity * Vector3.one * this.cappedTime;
		// Each axis is clamped at zero, so a large negative velocity cannot make the scale
		// negative.
		base.transform.localScale = new Vector3(Mathf.Clamp(base.transform.localScale.x, 0f, float.PositiveInfinity), Mathf.Clamp(base.transform.localScale.y, 0f, float.PositiveInfinity), Mathf.Clamp(base.transform.localScale.z, 0f, float.PositiveInfinity));
	}

	public void AddForce(float force)
	{
		this.scaleVelocity += force;
		this.isSleeping = false;
	}

	private void FixedUpdate()
	{
		this.scaleVelocity *= this.drag;
	}

	public float spring = 1f;

	public float drag = 0.8f;

	public float targetScale;

	private float scaleVelocity;

	private bool isSleeping = true;

	private float cappedTime;

	public float clampedSpringDelta = 3.4028235E+38f;
}
