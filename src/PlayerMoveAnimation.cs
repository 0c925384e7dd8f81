/*
 * Asset holding a recorded motion: one keyframe track per transform name, a frame count and the
 * seconds between frames. GetAnimObject returns the first track whose name matches exactly, or
 * null.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "PlayerMoveAnimation")]
public class PlayerMoveAnimation : ScriptableObject
{
	public List<PlayerMoveKeyFrame> animationObjects = new List<PlayerMoveKeyFrame>();

	public int frames;

	public float frameInterval;

	[HideInInspector]
	public Vector3 relativeStartPos;

	public PlayerMoveKeyFrame GetAnimObject(string name)
	{
		for (int i = 0; i < animationObjects.Count; i++)
		{
			if (animationObjects[i].transformPath == name)
			{
				return animationObjects[i];
			}
		}
		return null;
	}
}
