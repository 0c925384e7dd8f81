/*
 * Moves this transform toward a target with a spring-like velocity that is damped each physics
 * step. It leads the target by the rigidbody's velocity and by a sideways offset built from the
 * rigidbody's yaw spin while grounded.
 */
using UnityEngine;

public class ForceLerp : MonoBehaviour
{
	public Rigidbody rig;
	public float predictionAmount;
	public Transform target;
	private Vector3 velocity;
	public float inputVelocityAmount;
	public float inputFriction;
	private GenericInputHandler input;
	public float movementMultiplier = 1f;
	private float inputVelocity;
	private CollisionChecker[] checkers;

	void Start ()
	{	
		input = GetComponentInParent<GenericInputHandler> ();
		checkers = transform.root.GetComponentsInChildren<CollisionChecker> ();
	}

	void LateUpdate()
	{
		float delta = Time.deltaTime;

		// car is the share of collision checkers grounded within 0.2. For example, 2 of 4 gives
		// 0.5. With no checkers it stays 1.
		float car = 1f;
		if (checkers.Length > 0) {
			car = 0f;
			for (int i = 0; i < checkers.Length; i++) {
				if (checkers [i].sinceGrounded < 0.2f) {
					car += 1f / checkers.Length;
				}
			}
		}
		// Yaw spin feeds the sideways offset while friction decays it toward zero.
		inputVelocity += rig.angularVelocity.y * 0.5f * car * delta - delta * inputVelocity * inputFriction;
		Vector3 direction = target.position - transform.position + rig.transform.right * inputVelocity * inputVelocityAmount + rig.velocity * predictionAmount;
		velocity += direction * delta;
		transform.position += velocity * movementMultiplier * delta;
		transform.rotation = Quaternion.Lerp (transform.rotation, Quaternion.LookRotation(target.forward), delta * 10f);
	}

	void FixedUpdate()
	{
		// Damping runs per physics step, so its decay follows the fixed timestep and not the frame
		// rate.
		velocity *= 0.9f;
	}
}
