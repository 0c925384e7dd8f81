/*
 * Springs the circle's height toward 1 while IsOut and toward 0 otherwise, and springs its scale
 * toward 0.15. Both velocities are damped on each physics step.
 */
using UnityEngine;

public class CircleHandler : MonoBehaviour
{
	public Transform circle;

	public FollowTransformWithOffset follow;

	private float scaleVel;

	private float posVel;

	public bool IsOut;

	private bool canBoop = true;

	public void Setup(Pickup pickup)
	{
		// Makes the follower track the given pickup.
		this.follow = base.GetComponent<FollowTransformWithOffset>();
		this.follow.m_target = pickup;
	}

	private void Update()
	{
		// Capping the step at 0.03 seconds keeps one long frame from moving the circle in a large
		// jump.
		float num = Mathf.Clamp(Time.deltaTime, 0f, 0.03f);
		if (this.IsOut)
		{
			this.posVel += (1f - this.circle.localPosition.y) * num;
			this.canBoop = true;
		}
		else
		{
			this.posVel += (0f - this.circle.localPosition.y) * num;
		}
		this.circle.position += Vector3.up * this.posVel * num * 120f;
		this.scaleVel += (0.15f - this.circle.localScale.x) * num;
		this.circle.localScale += Vector3.one * this.scaleVel * num * 120f;
	}

	private void FixedUpdate()
	{
		this.posVel *= 0.8f;
		this.scaleVel *= 0.85f;
	}

	public void Boop()
	{
	}
}
