/*
 * Toggles the panel at the first grandchild of this object: B opens or closes it, and Escape or M
 * close it while open. Nothing changes while chat is active, and IsOpen is shared statically.
 */
using UnityEngine;

public class CA_BuyMenu : MonoBehaviour
{
	public static bool IsOpen;

	private void Start() {
	}

	private void Update() {
		if (Input.GetKeyDown(KeyCode.B) || (Input.GetKeyDown(KeyCode.Escape) && IsOpen) || Input.GetKeyDown(KeyCode.M) && IsOpen) {
			if (!TABGChat.inChat) {
				if (IsOpen) {
					IsOpen = false;
					transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
				} else {
					IsOpen = true;
					transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
				}
			}
		}
	}
}
