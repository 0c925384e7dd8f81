/*
 * One track: a transform name, with per-frame rotations and positions relative to the recording
 * origin.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PlayerMoveKeyFrame
{
	public string transformPath;

	public List<Vector3> positions = new List<Vector3>();

	public List<Quaternion> rotations = new List<Quaternion>();
}
