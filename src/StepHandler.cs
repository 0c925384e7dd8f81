/*
 * Toggles isLeft to switch the stepping leg. A nonzero staticCounter sets a fixed interval.
 * Otherwise the current animation state's Step decides: after its minTime, a switch needs a wide
 * enough leg angle and a mismatch between isLeft and which leg is ahead.
 */
using UnityEngine;

public class StepHandler : MonoBehaviour {

	public float staticCounter;
	float counter;
	public Step[] steps;
	public bool isLeft;
	Transform leftLeg;
	Transform rightLeg;
	AnimationHandler animationHandler;
	Transform hip;
	void Start () {
		// The leg, hip and animation references are fetched only when staticCounter is 0.
		if (staticCounter == 0) {
			leftLeg = GetComponentInChildren<LegLeft>().transform;
			rightLeg = GetComponentInChildren<LegRight>().transform;
			animationHandler = GetComponent<AnimationHandler>();
			hip = GetComponentInChildren<Hip>().transform;
		}
	}
	
	// Update is called once per frame
	void Update () {
		counter += Time.deltaTime;
		if (staticCounter != 0) {
			if (counter > staticCounter) {
				Switch();
			}
		} else {
			if (animationHandler.animationState >= steps.Length || animationHandler.animationState < 0)
				return;
			if (counter > steps[animationHandler.animationState].minTime) {
				if (steps[animationHandler.animationState].minAngle == 0 || steps[animationHandler.animationState].minAngle < Vector3.Angle(leftLeg.forward, rightLeg.forward)) {
					// Compares points one unit along each leg's forward vector in the hip's local
					// z. It switches when isLeft disagrees with whether the left leg is ahead. A
					// minAngle of 0 switches once minTime has passed.
					if (isLeft != (hip.InverseTransformPoint(leftLeg.position + leftLeg.forward).z > hip.InverseTransformPoint(rightLeg.position + rightLeg.forward).z) || steps[animationHandler.animationState].minAngle == 0) {
						Switch();
					}
				}
			}
		}

	}

	void Switch() {
		isLeft = !isLeft;
		counter = 0;
	}
}
