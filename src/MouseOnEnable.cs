/*
 * Whenever this object is enabled, shows and unlocks the mouse cursor.
 */
using UnityEngine;

public class MouseOnEnable : MonoBehaviour
{
	private void OnEnable()
	{
		Cursor.visible = true;
		Cursor.lockState = CursorLockMode.None;
	}
}
