/*
 * Springs this transform toward the target. Each physics step adds the remaining offset to
 * velocity and damps it by drag, and each frame moves the transform by that velocity.
 */
using UnityEngine;

public class CamerUIWobble : MonoBehaviour {

	public Transform target;

	Rigidbody rig;

	float drag = 0.9f;
	Vector3 velocity = Vector3.zero;


	void Start() {
		rig = this.GetComponentInParent<Rigidbody>();
	}

	void Update() {

		this.transform.position += velocity * Time.deltaTime * 1;

	}

	void FixedUpdate() {

		velocity += target.position - this.transform.position;
		velocity *= drag;

	}

}
