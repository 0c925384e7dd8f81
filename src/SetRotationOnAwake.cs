/*
 * Sets the world rotation to fixed Euler angles during Awake.
 */
using UnityEngine;

public class SetRotationOnAwake : MonoBehaviour
{

	public Vector3 targetEuler;
	void Awake()
	{

		transform.rotation = Quaternion.Euler(targetEuler);
	}

	
}
