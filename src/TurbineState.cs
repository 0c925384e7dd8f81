/*
 * A plain value struct holding a position, a rotation and a speed factor, with no behaviour.
 */
using UnityEngine;

public struct TurbineState
{
	public Vector3 Position;

	public Quaternion Rotation;

	public float SpeedFactor;
}
