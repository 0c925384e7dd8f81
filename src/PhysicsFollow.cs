/*
 * Moves the object toward target each frame with a damped spring, integrating its own velocity
 * instead of using Unity physics.
 */
using UnityEngine;

public class PhysicsFollow : MonoBehaviour
{
	private void Awake()
	{
	}

	private void Update()
	{
		// The step is capped at 0.02 s, so a long frame adds no more than one 0.02 s step.
		float num = Mathf.Clamp(this.useTimeScale ? Time.deltaTime : Time.unscaledDeltaTime, 0f, 0.02f);
		this.velocity += (this.target.position - base.transform.position) * num * 50f * this.spring;
		this.velocity -= this.drag * this.velocity * 20f * num;
		base.transform.position += this.velocity * 10f * num;
	}

	public float multiplier = 1f;

	public float drag = 1f;

	public float spring = 1f;

	private Vector3 velocity;

	public Transform target;

	public bool useTimeScale = true;
}
