/*
 * Each frame, steers the GenericForceMovement from the head toward the hip of the first Player
 * found. That hip's rigidbody also becomes the AddForceToTarget target.
 */
using UnityEngine;

public class SnakeAI : MonoBehaviour {

	GenericForceMovement movement;

	public Transform target;

	Transform head;
	void Start () {
		movement = GetComponent<GenericForceMovement>();
		head = GetComponentInChildren<Head>().transform;
		target = FindObjectOfType<Player>().transform.root.GetComponentInChildren<Hip>().transform;
		GetComponent<AddForceToTarget>().target = target.GetComponent<Rigidbody>();
	}
	
	// Update is called once per frame
	void Update () {
		movement.movementDirection = (target.transform.position - head.position).normalized;
	}
}
