/*
 * One alternative hold: a position, rotation and up rotation for a HoldableObject.
 */
using System;
using UnityEngine;

[Serializable]
public class AltHoldingDataInstance
{
	public Vector3 holdingPosition;

	public Vector3 holdingRotation;

	public Vector3 holdingUpRotation;
}
