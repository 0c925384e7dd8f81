/*
 * Serializable force and torque settings for one animation state, with forward and backwards
 * variants chosen by step side.
 */
using System;
using UnityEngine;

[Serializable]
public class PhysicsAnimation
{
	[Header("TORQUES")]
	public Vector3 forwardTorque;

	public Vector3 backwardsTorque;

	public PhysicsAnimation.TorqueSpace torqueSpace;

	[Header("FORCES")]
	public Vector3 forwardForce;

	public Vector3 backwardsForce;

	public float centerForce;

	public PhysicsAnimation.ForceSpace forceSpace;

	/// <summary>
	/// Compared with the animation state only when specific-ID lookup is enabled.
	/// </summary>
	public int specificID = -1;

	public enum TorqueSpace
	{
		World,
		Local,
		Parent,
		Hip
	}

	public enum ForceSpace
	{
		World,
		Local,
		Parent,
		Hip,
		InputDirection,
		VelocityDirection
	}
}
