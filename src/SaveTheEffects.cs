/*
 * SaveThem detaches each listed object to the scene root, keeping its world pose, and gives it a
 * RemoveAfterSeconds lasting secondsToRemoveAfter.
 */
using UnityEngine;

public class SaveTheEffects : MonoBehaviour
{
	public GameObject[] objectsToSave;

	public float secondsToRemoveAfter = 5;
	public void SaveThem()
	{
		for (int i = 0; i < objectsToSave.Length; i++)
		{
			objectsToSave[i].gameObject.transform.SetParent(null, true);
			RemoveAfterSeconds r = objectsToSave[i].AddComponent<RemoveAfterSeconds>();
			r.seconds = secondsToRemoveAfter;
		}
	}
}
