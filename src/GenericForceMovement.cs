/*
 * Each physics step adds acceleration to every listed rigidbody, along a set direction plus an
 * upward part, scaled per rig and optionally by the share of grounded checkers.
 */
using UnityEngine;

[System.Serializable]
public class MovementRig
{
	public Rigidbody rig;
	public float multiplier = 1f;
}

public class GenericForceMovement : MonoBehaviour
{
	public Vector3 movementDirection;
	public MovementRig[] rigs;
	public float forceMultiplier = 1f;
	public float forceMultiplierUp = 1f;
	public bool useGroundedMultiplier;
	private CollisionChecker[] checkers;

	void Start()
	{
		checkers = GetComponentsInChildren<CollisionChecker> ();
	}

	void FixedUpdate ()
	{
		float multiplier = 1f;
		if (useGroundedMultiplier) {
			// For example, 1 of 3 checkers grounded within 0.4 gives 1/3. With no checkers the
			// multiplier stays 0, so no force is added.
			multiplier = 0f;
			for (int i = 0; i < checkers.Length; i++) {
				if (checkers [i].sinceGrounded < 0.4f) {
					multiplier += 1f / checkers.Length;
				}
			}
		}
		foreach (MovementRig rig in rigs)
		{
			rig.rig.AddForce ((movementDirection * multiplier * forceMultiplier * rig.multiplier) + Vector3.up * multiplier * forceMultiplierUp * rig.multiplier, ForceMode.Acceleration);
		}
	}
}
