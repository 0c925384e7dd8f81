/*
 * Every physics step keeps only 30% of the vertical velocity, damping vertical motion while
 * leaving horizontal motion unchanged.
 */
using UnityEngine;

public class StabilizeRigidbody : MonoBehaviour {
    Rigidbody rig;
	// Use this for initialization
	void Start () {
        rig = GetComponent<Rigidbody>();
	}
	
	void FixedUpdate () {
        rig.velocity = new Vector3(rig.velocity.x, rig.velocity.y * 0.3f, rig.velocity.z);
	}
}
