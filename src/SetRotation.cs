/*
 * Sets the world rotation to fixed Euler angles when Go is called.
 */
using UnityEngine;

public class SetRotation : MonoBehaviour
{

	public Vector3 targetEuler;

	public void Go()
	{

		transform.rotation = Quaternion.Euler(targetEuler);
	}

	
}
