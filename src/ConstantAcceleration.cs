/*
 * Pushes the Rigidbody with the same acceleration every physics step, whatever its mass.
 */
using UnityEngine;

public class ConstantAcceleration : MonoBehaviour {

	public Vector3 acceleration;
	Rigidbody rig;

	// Use this for initialization
	void Start () {
		rig = GetComponent<Rigidbody>();
	}
	
	void FixedUpdate () {
		rig.AddForce (acceleration, ForceMode.Acceleration);
	}
}
