/*
 * Pushes every rigidbody of the GenericForceMovement sideways, across its movement direction,
 * following a looping curve. Each body's phase is offset by its index, and the push weakens
 * further down the chain.
 */
using UnityEngine;

public class Slither : MonoBehaviour {
	public float timeMultiplier = 1f;
	public float offset;
	public AnimationCurve slitherCurve;
	public float forceMultiplier;
	GenericForceMovement movement;
	// Use this for initialization
	void Start () {
		movement = GetComponent<GenericForceMovement>();
		// The random ±10% speed keeps separate instances out of step.
		timeMultiplier *= Random.Range(0.9f, 1.1f);
	}

	private void FixedUpdate() {
		Vector3 right = Vector3.Cross(movement.movementDirection, Vector3.up).normalized;
		for (int i = 0; i < movement.rigs.Length; i++) {
			// The phase wraps to the range 0 to 1 before sampling the curve. The divisor 1 + 0.2i
			// halves the push at index 5.
			movement.rigs[i].rig.AddForce(right * forceMultiplier * slitherCurve.Evaluate((Time.time * timeMultiplier + (offset * i)) % 1) / (i * 0.2f + 1f) , ForceMode.Acceleration);
		}
	}

}
