/*
 * Each physics step, turns this transform back whenever its forward points more than 90 degrees
 * away from the root's Head, pushing harder the larger the excess angle; the push decays by 0.6
 * every step.
 */
using UnityEngine;

public class ReturnCameraIfTooFarOut : MonoBehaviour
{
	Transform target;
	Vector3 velocity;
	void Start()
	{
		target = transform.root.GetComponentInChildren<Head>().transform;

	}

	void LateUpdate()
	{

	}
	private void FixedUpdate()
	{
		if (Vector3.Angle(transform.forward, target.forward) > 90)
			velocity += Vector3.Cross(target.forward, transform.forward).normalized * (Vector3.Angle(target.forward, transform.forward) - 90);

		//return slowly to normal
		transform.Rotate(-velocity * 10, Space.World);
		velocity *= 0.6f;
	}
}
