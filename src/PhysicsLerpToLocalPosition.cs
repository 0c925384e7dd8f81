/*
 * Springs the local position toward targetPosition. Velocity gains the remaining offset and then
 * loses a drag fraction on each update, and AddForce pushes it directly. useFixedUpdate chooses
 * whether velocity updates in FixedUpdate or Update, but position always moves in Update. With
 * hardTarget, overshooting snaps to the target, reverses and damps the velocity, and plays a hit
 * sound.
 */
using UnityEngine;

public class PhysicsLerpToLocalPosition : MonoBehaviour
{
	private void Start()
	{
		this.startPos = base.transform.localPosition;
		this.startDistToTarget = Vector3.Distance(this.startPos, this.targetPosition);
	}

	private void UpdateVelocity()
	{
		Vector3 vector = this.targetPosition - base.transform.localPosition;
		this.velocity += vector;
		this.velocity *= this.drag;
	}

	private void FixedUpdate()
	{
		if (this.useFixedUpdate)
		{
			this.UpdateVelocity();
		}
	}

	public void AddForce(Vector3 force)
	{
		this.velocity += force;
	}

	private Vector3 DeltaPos()
	{
		// The step time is capped at 0.05 s, and unscaled switches to real time.
		return this.velocity * this.spring * Mathf.Clamp(this.unscaled ? Time.unscaledDeltaTime : Time.deltaTime, 0f, 0.05f);
	}

	private void Update()
	{
		if (!this.useFixedUpdate)
		{
			this.UpdateVelocity();
		}
		Vector3 vector = this.DeltaPos();
		base.transform.localPosition += vector;
		if (this.hardTarget)
		{
			// Overshoot means being farther from the start than the target was at Start. Moving
			// away from the target in any direction past that distance also counts.
			if (Vector3.Distance(this.startPos, base.transform.localPosition) > this.startDistToTarget)
			{
				Debug.Log("SWITCH");
				// Example: with hitFriction 0.5 and killVelocity 0.1, a speed of 0.15 becomes
				// 0.075 and is then zeroed.
				this.velocity = -this.velocity * this.hitFriction;
				if (this.velocity.magnitude < this.killVelocity)
				{
					this.velocity = Vector3.zero;
				}
				this.hitTargetSound.Play();
				base.transform.localPosition = this.targetPosition;
			}
		}
	}

	public OneShotSFX hitTargetSound;

	public float hitFriction = 0.5f;

	public float killVelocity = 0.1f;

	public bool hardTarget;

	public float spring = 10f;

	public float drag = 0.8f;

	public bool useFixedUpdate = true;

	public Vector3 targetPosition;

	public bool unscaled;

	private Vector3 velocity;

	private bool targetIsLeftOf;

	private Vector3 startPos;

	private float startDistToTarget;
}
