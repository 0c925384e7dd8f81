/*
 * Keeps one target dummy alive at this spawner's pose. It spawns a dummy and watches its
 * PlayerDeath; when the dummy is downed it counts the kill, shows kill feedback and respawns after
 * a random delay. A respawn hands the old dummy to a removal coroutine first and then instantiates
 * the new one, so both can exist while the old one is carried away. CurrentKills is static, so all
 * spawners share one count.
 */
using System;
using System.Collections;
using UnityEngine;

public class PlayerDummySpawner : MonoBehaviour
{
	public GameObject player;

	private PlayerDeath currentPlayerDeath;

	private GameObject spawnedPlayer;

	public bool insideSpawn;

	public static int CurrentKills;

	public Action<GameObject> spawnDummAction;

	private void Start()
	{
		CurrentKills = 0;
		StartCoroutine(RespawnPlayerAfterDelay());
	}

	private void Update()
	{
		if (!currentPlayerDeath || !InventoryUI.instance)
		{
			return;
		}
		if (currentPlayerDeath.isDown && !currentPlayerDeath.dead)
		{
			CurrentKills++;
			InventoryUI.instance.GetComponentInChildren<KillFeedback>().AddRekt("YOU KILLED A TARGET DUMMY", CurrentKills);
			StartCoroutine(RespawnPlayerAfterDelay(UnityEngine.Random.Range(1f, 3f)));
			currentPlayerDeath.dead = true;
		}
	}

	private void AddNewPlayer()
	{
		Vector3 vector = Vector3.zero;
		if (!insideSpawn)
		{
			vector = Vector3.up * 100f;
		}
		spawnedPlayer = UnityEngine.Object.Instantiate(player, base.transform.position + vector, base.transform.rotation);
		spawnDummAction?.Invoke(spawnedPlayer);
		currentPlayerDeath = spawnedPlayer.GetComponent<PlayerDeath>();
	}

	private void RemoveOldPlayer()
	{
		if ((bool)spawnedPlayer)
		{
			// Runs before AddNewPlayer overwrites spawnedPlayer, so the coroutine receives the old
			// instance.
			StartCoroutine(RemovePlayerAfterDelay(spawnedPlayer));
		}
	}

	private void RespawnPlayer()
	{
		RemoveOldPlayer();
		AddNewPlayer();
	}

	private IEnumerator RespawnPlayerAfterDelay(float t = 0f)
	{
		yield return new WaitForSeconds(t);
		RespawnPlayer();
	}

	private IEnumerator RemovePlayerAfterDelay(GameObject playerToRemove)
	{
		Transform torso = playerToRemove.GetComponentInChildren<Torso>().transform;
		Rigidbody torsoRig = torso.GetComponent<Rigidbody>();
		if (insideSpawn)
		{
			Collider[] componentsInChildren = playerToRemove.GetComponentsInChildren<Collider>();
			MakeSureIDontGoThroughThings[] componentsInChildren2 = playerToRemove.GetComponentsInChildren<MakeSureIDontGoThroughThings>();
			Collider[] array = componentsInChildren;
			foreach (Collider collider in array)
			{
				collider.enabled = false;
			}
			MakeSureIDontGoThroughThings[] array2 = componentsInChildren2;
			foreach (MakeSureIDontGoThroughThings makeSureIDontGoThroughThings in array2)
			{
				makeSureIDontGoThroughThings.enabled = false;
			}
			// With its colliders off the dummy falls through the floor, and it is destroyed once
			// its torso drops to 120 or below.
			while (torso.position.y > 120f)
			{
				yield return null;
			}
		}
		else
		{
			while (torso.position.y < 1000f)
			{
				// Pushes the torso upward every frame until it reaches a height of 1000; the dummy
				// is then destroyed.
				torsoRig.AddForce(Vector3.up * Time.deltaTime * 10000f, ForceMode.VelocityChange);
				yield return null;
			}
		}
		UnityEngine.Object.Destroy(playerToRemove);
	}
}
