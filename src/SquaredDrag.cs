/*
 * Every physics step, takes drag × speed^exponent × step time off the velocity along its own
 * direction, and the same for spin. With drag 0.1, exponent 2 and speed 10, speed drops by about
 * 0.2 per 0.02-second step.
 */
using UnityEngine;

public class SquaredDrag : MonoBehaviour {
	public float drag;
	public float angularDrag;
	public float exponent;
	Rigidbody rig;
	void Start () {
		rig = GetComponent<Rigidbody>();
	}
	
	private void FixedUpdate() {
		rig.velocity -= drag * Mathf.Pow(rig.velocity.magnitude, exponent) * rig.velocity.normalized * Time.fixedDeltaTime;
		rig.angularVelocity -= angularDrag * Mathf.Pow(rig.angularVelocity.magnitude, exponent) * rig.angularVelocity.normalized * Time.fixedDeltaTime;
	}
}
