/*
 * Sways the object against the motion of a rigidbody. Each physics step pushes its velocity
 * opposite the body's velocity, springs it back toward its starting point in the parent, and damps
 * it by friction.
 */
using UnityEngine;

public class AddCameraMovementByRig : MonoBehaviour {

    public Rigidbody rig;

    public float movementMultiplier = 1;
    public float returnForce;
    public float rigForce;

    public float friction = 0.97f;

    private Vector3 velocity;

    private Vector3 startPos;

    // Use this for initialization
    void Start () {
        startPos = transform.localPosition;
    }
	
	void FixedUpdate () {

        velocity -= rig.velocity * rigForce;
        velocity += (transform.parent.TransformPoint(startPos) - transform.position) * returnForce;
        velocity *= friction;

        transform.position += velocity * this.movementMultiplier;
	}

    
}
