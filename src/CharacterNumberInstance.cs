/*
 * One step of a CharacterNumber calculation: a source value times numberMultiplier, combined with
 * the running total by numberOperation. min and max serve Clamp, and curve serves Curve.
 */
using System;
using UnityEngine;

[Serializable]
public class CharacterNumberInstance
{
	public CharacterNumberInstance.NumberOperation numberOperation;

	public float min;

	public float max;

	public float constant;

	public CharacterNumberInstance.NumberSource numberSource;

	public AnimationCurve curve;

	public float numberMultiplier = 1f;

	public enum NumberOperation
	{
		Add,
		Subtract,
		Multiply,
		Divide,
		Clamp,
		Curve,
		SetToIfPlayerDown
	}

	public enum NumberSource
	{
		Constant,
		Hp,
		MissingHp,
		Kills,
		MovemenSpeed,
		SinceGrounded,
		PlayerAnimationState
	}
}
