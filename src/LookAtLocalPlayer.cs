/*
 * Each frame, when a local player exists, faces that player's torso if lookAtCamera is set, and
 * otherwise faces the player's camera.
 */
using Landfall.Network;
using UnityEngine;

public class LookAtLocalPlayer : MonoBehaviour
{
	private void Update()
	{
		if (Player.localPlayer)
		{
			if (this.lookAtCamera)
			{
				base.transform.LookAt(Player.localPlayer.Torso.transform.position);
				return;
			}
			base.transform.LookAt(Player.localPlayer.m_playerCamera.transform.position);
		}
	}

	public bool lookAtCamera;
}
