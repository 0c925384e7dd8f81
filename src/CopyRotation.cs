/*
 * Each frame, sets this object's local rotation to the target's local rotation.
 */
using UnityEngine;

public class CopyRotation : MonoBehaviour
{
	public enum Space
	{
		Local,
		World
	}

	public Transform target;

	private void Update()
	{
		base.transform.localRotation = target.localRotation;
	}
}
