/*
 * On each physics step, adds acceleration along the input direction, scaled by strength, for each
 * entry whose animation ID matches the current animation state.
 */
using UnityEngine;

[System.Serializable]
public class ForceMovementRig

{
	public int animationID = -10;
	public float force = 0;
}
public class SpecificMovementForce : MonoBehaviour
{
	Rigidbody rig;
	AnimationHandler anim;
	public ForceMovementRig[] lookRigs;
	InputHandler inputHandler;
	Strength str;

	void Start()
	{
		inputHandler = GetComponentInParent<InputHandler>();
		str = GetComponentInParent<Strength>();

		rig = GetComponent<Rigidbody>();
		anim = GetComponentInParent<AnimationHandler>();
	}

	private void FixedUpdate()
	{
		float s = str.strength;
		for (int i = 0; i < lookRigs.Length; i++)
		{
			// Matching entries stack: at strength 1, two matches with forces 2 and 3 add 5 times
			// the input direction.
			if (lookRigs[i].animationID == anim.animationState)
				rig.AddForce(inputHandler.inputMovementDirection * s * lookRigs[i].force, ForceMode.Acceleration);
		}
	}
}
