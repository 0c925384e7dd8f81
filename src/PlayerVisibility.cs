/*
 * Shows the other lobby members on three preview characters in slots 1 to 3. m_JoinedPlayers maps
 * each member to a slot. MembersUpdated matches it against the new member list by PhotonID. It
 * frees the slots of members who left, gives free slots to newcomers, refreshes gear and ready
 * state for members already present, then redraws every occupied slot. A slot is hidden by moving
 * its renderers to layer 20 and shown again on layer 0.
 */
using System.Collections.Generic;
using System.Linq;
using Landfall.Network;
using TMPro;
using UnityEngine;

public class PlayerVisibility : MonoBehaviour
{
	public Transform[] players;

	public TextMeshProUGUI[] playerNames;

	public GameObject[] playerBalls;

	private Dictionary<SteamPlayerWrapper, int> m_JoinedPlayers = new Dictionary<SteamPlayerWrapper, int>();

	private void Start()
	{
		// Slot 0 is left as it is; only slots 1–3 start hidden.
		for (int i = 1; i < 4; i++)
		{
			DisablePlayer(i);
		}
	}

	public void EnablePlayer(int playerID, SteamPlayerWrapper player = null)
	{
		Renderer[] componentsInChildren = players[playerID].GetComponentsInChildren<Renderer>();
		foreach (Renderer renderer in componentsInChildren)
		{
			renderer.gameObject.layer = 0;
		}
		playerNames[playerID].text = player.PlayerName;
		// The ball shows whether the member is ready.
		playerBalls[playerID].SetActive(player.Ready);
	}

	public void DisablePlayer(int playerID)
	{
		Renderer[] componentsInChildren = players[playerID].GetComponentsInChildren<Renderer>();
		foreach (Renderer renderer in componentsInChildren)
		{
			renderer.gameObject.layer = 20;
		}
		playerNames[playerID].text = string.Empty;
		playerBalls[playerID].SetActive(value: false);
	}

	public void MembersUpdated(List<SteamPlayerWrapper> otherPlayers)
	{
		List<SteamPlayerWrapper> list = new List<SteamPlayerWrapper>();
		int count;
		foreach (KeyValuePair<SteamPlayerWrapper, int> joinedPlayer in m_JoinedPlayers)
		{
			if (otherPlayers.Find((SteamPlayerWrapper p) => p.PhotonID == joinedPlayer.Key.PhotonID) == null)
			{
				DisablePlayer(joinedPlayer.Value);
				// Leavers are collected and removed after the loop, because a dictionary cannot
				// change while it is being enumerated.
				list.Add(joinedPlayer.Key);
				Debug.Log("Player: " + joinedPlayer.Key.PlayerName + " Is no loonger with us...");
			}
		}
		count = list.Count;
		int i;
		for (i = 0; i < count; i++)
		{
			m_JoinedPlayers.Remove(list[i]);
		}
		count = otherPlayers.Count;
		int index;
		for (i = 0; i < count; i++)
		{
			if (!IsPlayerInside(otherPlayers[i], out index))
			{
				Debug.Log("New Player: " + otherPlayers[i].PlayerName);
				AddNewPlayer(otherPlayers[i]);
			}
			else
			{
				// Gear is refreshed only for members who already have a slot. Newcomers get no
				// gear update in the call that adds them.
				UpdateGearForPlayer(index, otherPlayers[i].GearData);
				// Ready state is copied onto the stored wrapper, which is the one ShowPlayers
				// reads.
				m_JoinedPlayers.Keys.First((SteamPlayerWrapper s) => s.PhotonID == otherPlayers[i].PhotonID).UpdateReady(otherPlayers[i].Ready);
			}
		}
		ShowPlayers();
	}

	private bool IsPlayerInside(SteamPlayerWrapper player, out int index)
	{
		foreach (KeyValuePair<SteamPlayerWrapper, int> joinedPlayer in m_JoinedPlayers)
		{
			if (joinedPlayer.Key.PhotonID == player.PhotonID)
			{
				index = joinedPlayer.Value;
				return true;
			}
		}
		index = -1;
		return false;
	}

	private void ShowPlayers()
	{
		foreach (KeyValuePair<SteamPlayerWrapper, int> joinedPlayer in m_JoinedPlayers)
		{
			EnablePlayer(joinedPlayer.Value, joinedPlayer.Key);
		}
	}

	private void AddNewPlayer(SteamPlayerWrapper player)
	{
		int num = GetNewPlayerIndex();
		Debug.Log("Adding new player with index: " + num);
		m_JoinedPlayers.Add(player, num);
	}

	private int GetNewPlayerIndex()
	{
		// Returns the lowest free slot from 1 to 3, or -1 when all three are taken.
		int num = 1;
		int num2 = 4;
		for (int i = num; i < num2; i++)
		{
			if (!m_JoinedPlayers.ContainsValue(i))
			{
				return i;
			}
		}
		Debug.LogError("Cant find index for new player, all is full!??");
		return -1;
	}

	private void UpdateGearForPlayer(int index, int[] gearData)
	{
		Debug.Log("Updating gear for player: " + index);
		CharacterGearHandler component = players[index].GetComponent<CharacterGearHandler>();
		component.RemoveAllGear();
		component.AttachGear(gearData);
	}
}
