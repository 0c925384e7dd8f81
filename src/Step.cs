/*
 * Per-animation-state step timing and minimum leg angle used by StepHandler.
 */
using UnityEngine;

[System.Serializable]
public class Step {
	public float minTime;
	public float maxTime;
	public float minAngle;
}
