/*
 * Each LateUpdate copies the target's world rotation into this transform's local rotation.
 */
using UnityEngine;

public class CameraRotation : MonoBehaviour
{
	public Transform rotationTransform;

	private void Start()
	{
	}

	private void LateUpdate()
	{
		base.transform.localRotation = rotationTransform.rotation;
	}
}
