/*
 * Holds its player's camera at this orb's position every frame until the local owner presses fire.
 * The owner comes from NetworkOwner in network matches and is the local player otherwise. For the
 * local owner, the first child is hidden, while its rotation still eases toward the camera's
 * forward direction.
 */
using UnityEngine;
using Landfall.Network;

public class Spell_OrbOfSight : MonoBehaviour
{

	public Player player;
	private float c=0;
	private bool done;
	// Start is called before the first frame update
	void Start()
	{
		if (PhotonServerConnector.IsNetworkMatch)
		{
			player = GetComponent<NetworkOwner>().OwnerRoot().GetComponent<Player>();

		}

		else player = Player.localPlayer;

		if (player && player == Player.localPlayer)
			transform.GetChild(0).gameObject.SetActive(false);
	}



	void LateUpdate()
	{
		if (done) return;
		c += Time.deltaTime;
		if (player)
		{

			player.m_playerCamera.SetPos(transform.position);
			transform.GetChild(0).transform.rotation = Quaternion.Lerp(transform.GetChild(0).transform.rotation, Quaternion.LookRotation(player.m_playerCamera.transform.forward), Time.deltaTime * 10f);
			// A fire press within 0.2 seconds of the orb appearing does not end the effect.
			if(player == Player.localPlayer)
			if (player.input.m_playerActions.Fire.WasPressed && c > 0.2f)
				done = true;
		}
	}
}
