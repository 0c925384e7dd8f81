/*
 * Once in Start and then every frame, rotates in world space by Euler angles taken from the cross
 * product of local up and world up, scaled by the angle between them. Both terms are zero once the
 * two axes line up.
 */
using UnityEngine;

public class LookUp : MonoBehaviour
{
	private void Start()
	{
		base.transform.Rotate(Vector3.Cross(base.transform.up, Vector3.up) * Vector3.Angle(base.transform.up, Vector3.up), Space.World);
	}

	private void Update()
	{
		base.transform.Rotate(Vector3.Cross(base.transform.up, Vector3.up) * Vector3.Angle(base.transform.up, Vector3.up), Space.World);
	}
}
