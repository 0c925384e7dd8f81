/*
 * Records the vertical offset from the target at Start, then every step pulls the body only
 * vertically toward the target's height plus that offset, in proportion to the gap.
 */
using UnityEngine;

public class StayUpright : MonoBehaviour {
	float pos;
	public Transform target;
	public float force;
	Rigidbody rig;
	// Use this for initialization
	void Start () {
		pos = transform.position.y - target.position.y;
		rig = GetComponent<Rigidbody>();
	}
	
	void FixedUpdate () {
		Vector3 dist = ((target.position + Vector3.up * pos) - transform.position);
		dist.x = 0;
		dist.z = 0;
		rig.AddForce(dist * force, ForceMode.Acceleration);
	}
}
