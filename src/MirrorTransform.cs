/*
 * Go copies the target's world position and rotation onto this object once, each time it is
 * called.
 */
using UnityEngine;

public class MirrorTransform : MonoBehaviour
{
	public Transform target;

	public void Go()
	{
		transform.position = target.position;
		transform.rotation = target.rotation;
	}
}
