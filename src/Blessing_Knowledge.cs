/*
 * For the local player only, puts a copy of knowledgeObject on every non-friendly player, covering
 * those already spawned at Start and each one spawned later. Each copy is parented to its player
 * at that player's position and rotation, and its HealthBar is bound to that player's death
 * component. OnDestroy unsubscribes and destroys the copies still alive.
 */
using System.Collections.Generic;
using UnityEngine;

public class Blessing_Knowledge : Curse
{
    List<GameObject> spawnedObjs = new List<GameObject>();
    public GameObject knowledgeObject;
    Player player;

    public override void CurseAddStack()
    {

    }

    public override void CurseInit()
    {

    }

    public override void ReleaseCurse()
    {

    }

    private void OnDestroy()
    {
        // Non-local copies never subscribed or spawned anything, so they have nothing to undo.
        if (player != Player.localPlayer)
        {
            return;
        }
        GM_SpawnPlayerAction.instance.spawnPlayerAction -= SpawnPlayer;
        for (int i = 0; i < spawnedObjs.Count; i++)
        {
            if (spawnedObjs[i])
            {
                Destroy(spawnedObjs[i]);
            }
        }
    }

    void Start()
    {
        player = GetComponentInParent<Player>();
        if (player != Player.localPlayer)
        {
            return;
        }

        GM_SpawnPlayerAction.instance.spawnPlayerAction += SpawnPlayer;

        var players = Landfall.Network.PhotonServerHandler.instance.Players;

        for (int i = 0; i < players.Length; i++)
        {
            if (players[i].PlayerObject)
            {
                SpawnPlayer(players[i].PlayerObject);
            }
        }
    }

    public void SpawnPlayer(GameObject playerObject)
    {
        Player player = playerObject.GetComponent<Player>();

        if (player.isFriendly)
        {
            return;
        }

        GameObject obj = Instantiate(knowledgeObject);
        // Every copy is kept so OnDestroy can remove it; entries for objects already destroyed
        // stay in the list and are skipped there.
        spawnedObjs.Add(obj);
        obj.GetComponentInChildren<HealthBar>().data = player.m_playerDeath;
        obj.transform.SetParent(player.transform);
        obj.transform.position = player.transform.position;
        obj.transform.rotation = player.transform.rotation;
    }

    void Update()
    {

    }
}
