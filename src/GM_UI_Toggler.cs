/*
 * Holds the scene's list of keys to disable, and deactivates any GM_UI_TogglerObject that shares
 * one of those keys.
 */
using UnityEngine;

public class GM_UI_Toggler : MonoBehaviour
{
	public string[] KeysToDisable;

	public static GM_UI_Toggler instance;

	private void Awake()
	{
		instance = this;
	}

	public void CheckMe(GM_UI_TogglerObject checkedObject)
	{
		for (int i = 0; i < KeysToDisable.Length; i++)
		{
			for (int j = 0; j < checkedObject.keys.Length; j++)
			{
				// The match is exact and case-sensitive. One shared key is enough, and any further
				// matches just deactivate the object again.
				if (KeysToDisable[i] == checkedObject.keys[j])
				{
					checkedObject.gameObject.SetActive(value: false);
				}
			}
		}
	}

	private void OnDestroy()
	{
		instance = null;
	}
}
