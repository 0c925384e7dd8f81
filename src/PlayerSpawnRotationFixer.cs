/*
 * Moves the spawn rotation off the root and onto the mouse-rotation child and the Body child,
 * leaving the root unrotated.
 */
using UnityEngine;

public class PlayerSpawnRotationFixer : MonoBehaviour
{
	private void Awake()
	{
		Quaternion rotation = base.transform.root.rotation;
		base.transform.root.rotation = Quaternion.identity;
		base.transform.root.GetComponentInChildren<TABG.RotateByMouseInput>().transform.rotation = rotation;
		base.transform.root.Find("Body").transform.rotation = rotation;
	}
}
