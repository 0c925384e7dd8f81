/*
 * Each physics step pulls the target rigidbody toward the child Head. The strength is read from a
 * curve over their distance and multiplied by force, and a result at or below zero applies
 * nothing.
 */
using UnityEngine;

public class AddForceToTarget : MonoBehaviour {

	public AnimationCurve forceByRangeCurve;

    public Rigidbody target;

    public float force;

	private Transform head;

	// Use this for initialization
	void Start () {

		head = GetComponentInChildren<Head>().transform;
	}
	
	void FixedUpdate () {

		float forceRange = forceByRangeCurve.Evaluate(Vector3.Distance(head.position, target.position)) * force;
		if(forceRange > 0)
			target.AddForce((head.position - target.position).normalized * forceRange, ForceMode.Force);
	}
}
