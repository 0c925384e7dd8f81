/*
 * Drives a local offset when UpdateAnim is called each fixed step, but only after delay plus
 * delay2 seconds. In curve mode it plays the curve on local Y and fires slamEvent once after
 * eventTime seconds. Otherwise it springs toward localTarget, with an optional acceleration cap
 * and per-step drag.
 */
using UnityEngine;
using UnityEngine.Events;

public class PhysicsLerp : MonoBehaviour
{
	private void Awake()
	{
		this.start = base.transform.localPosition;
	}

	public void UpdateAnim()
	{
		// Only delay counts down here. With delay 0 and delay2 5, motion starts after 5 seconds of
		// calls.
		this.delay -= Time.fixedDeltaTime;
		if (this.delay + this.delay2 > 0f)
		{
			return;
		}
		if (this.useCurve)
		{
			this.counter += Time.fixedDeltaTime;
			float num = this.curve.Evaluate(this.counter);
			// Curve mode sets X and Z to zero each step.
			base.transform.localPosition = new Vector3(0f, num, 0f);
			if (this.counter > this.eventTime && !this.hasCalledEvent)
			{
				this.hasCalledEvent = true;
				this.slamEvent.Invoke();
				return;
			}
		}
		else
		{
			this.acceleration = this.localTarget - base.transform.localPosition;
			// A cap of 0 disables capping. Otherwise a pull longer than cap is shortened to cap
			// while keeping its direction.
			if (this.cap != 0f && this.acceleration.magnitude > this.cap)
			{
				this.acceleration = this.acceleration.normalized * this.cap;
			}
			this.velocity += this.acceleration;
			this.velocity *= this.drag;
			base.transform.localPosition += this.velocity * this.multiplier * Time.fixedDeltaTime;
		}
	}

	public bool useCurve;

	public AnimationCurve curve;

	private Vector3 velocity = Vector3.zero;

	public float drag = 0.8f;

	public float multiplier = 1f;

	public Vector3 localTarget;

	private Vector3 start;

	public float cap;

	public float delay;

	public float delay2 = 5f;

	public float eventTime = 4f;

	private Vector3 acceleration;

	private float counter;

	public UnityEvent slamEvent;

	private bool hasCalledEvent;

	public bool done;
}
