/*
 * Moves the camera rig toward the average of its target rigidbodies, each one led by 0.1 s of its
 * velocity. The velocity accumulates the offset every frame and is damped by drag each physics
 * step.
 */
using UnityEngine;

public class MenuCamPhysics : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
		// Frames longer than 0.2 s are skipped so that a hitch does not fling the camera.
		if (Time.unscaledDeltaTime > 0.2f)
		{
			return;
		}
		float deltaTime = Mathf.Clamp(Time.deltaTime, 0f, 0.1f);
		this.avaragePos = Vector3.zero;
		foreach (Rigidbody rigidbody in this.targets)
		{
			// An empty targets array leaves the average at zero, pulling the camera toward the
			// world origin.
			this.avaragePos += (rigidbody.position + rigidbody.velocity * 0.1f) / (float)this.targets.Length;
		}
		Vector3 vector = this.avaragePos - base.transform.position;
		this.velocity += (vector = vector * deltaTime);
		base.transform.position += this.velocity * deltaTime * this.movementMultiplier;
	}

	private void FixedUpdate()
	{
		this.velocity *= this.drag;
	}

	public float drag = 0.8f;

	public float movementMultiplier = 1f;

	public Rigidbody[] targets;

	private Vector3 velocity;

	private Vector3 avaragePos;
}
