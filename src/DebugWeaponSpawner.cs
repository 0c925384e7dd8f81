/*
 * In network matches Start returns at once; otherwise it gathers every LootTAG in the scene and
 * loops over them without acting on any.
 */
using System;
using Landfall.Network;
using UnityEngine;

public class DebugWeaponSpawner : MonoBehaviour
{
	private int pickupToCull;

	private void Start()
	{
		if (PhotonServerConnector.IsNetworkMatch)
		{
			return;
		}
		LootTAG[] array = UnityEngine.Object.FindObjectsOfType<LootTAG>();
		for (int i = 0; i < array.Length; i++)
		{
		}
	}
}
