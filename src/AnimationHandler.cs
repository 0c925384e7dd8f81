/*
 * Stores the current animation state index that animation and balance components read each physics
 * step.
 */
using System;
using UnityEngine;

public class AnimationHandler : MonoBehaviour
{
	public IntString[] animationStates;

	public int animationState;

	public void ChangeAnimationState(byte newState)
	{
		this.animationState = (int)newState;
	}
}

[Serializable]
public class IntString
{
	public int theInt;

	public string theString;
}
