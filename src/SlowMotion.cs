/*
 * Only in the editor and outside network matches, the scroll wheel changes the time scale by 0.3
 * per axis unit, clamped to 0.01 to 20, and T resets it to 1.
 */
using Landfall.Network;
using UnityEngine;

public class SlowMotion : MonoBehaviour
{
	// Update is called once per frame
	void Update()
	{
		if (!Application.isEditor) return;

		if (PhotonServerConnector.IsNetworkMatch)
			return;

		Time.timeScale += Input.GetAxis("Mouse ScrollWheel") * 0.3f;
		Time.timeScale = Mathf.Clamp(Time.timeScale, 0.01f, 20);
		if (Input.GetKeyDown(KeyCode.T)) Time.timeScale = 1f;
	}
}
