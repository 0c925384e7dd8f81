/*
 * Destroys objectToDestroy when DoDestroy is called; the Unity bool check skips a target that is
 * unassigned or already destroyed.
 */
using UnityEngine;

public class Destroy : MonoBehaviour
{
	public GameObject objectToDestroy;

	public void DoDestroy()
	{
		if ((bool)objectToDestroy)
		{
			Object.Destroy(objectToDestroy);
		}
	}
}
