/*
 * Runs a timed heal for the player on this object and cancels it if the hip moves too much.
 * LateUpdate adds the hip's frame-to-frame travel to movementAmount once progress passes 0.1, and
 * FixedUpdate decays it. The Heal coroutine checks that amount every frame while it advances
 * progress. At the end, the heal consumes one of the given item if there is one. It then either
 * asks the network player to heal, with NetworkHealed clearing the state later, or applies the
 * health locally.
 */
using System.Collections;
using System.Collections.Generic;
using Landfall.Network;
using UnityEngine;

public class Healing : MonoBehaviour
{
    PlayerDeath playerDeath;
    public bool isHealing;
    public float progress;
    float movementAmount;
    Vector3 LastPos;
    Transform hip;

    ProgressBar progressBar;

    Player player;

    NetworkPlayer m_NetworkPlayer;
    void Start()
    {
        playerDeath = GetComponent<PlayerDeath>();
        hip = GetComponentInChildren<Hip>().transform;
        InventoryUI instance = InventoryUI.instance;
        if (instance)
        {
            progressBar = instance.GetComponentInChildren<ProgressBar>();
        }

        player = GetComponent<Player>();
        m_NetworkPlayer = GetComponent<NetworkPlayer>();
    }

    // Update is called once per frame
    void LateUpdate()
    {

        // Movement counts only after the first tenth of the heal; LastPos still updates every
        // frame, so the first counted distance covers a single frame.
        if (progress > 0.1f)
        {
            movementAmount += Vector3.Distance(hip.position, LastPos);
        }
        LastPos = hip.position;

    }
    private void FixedUpdate()
    {
        // Each physics step keeps 65%, so 0.4 of movement drops to 0.26 after one step, while a
        // single frame that moves the hip 0.6 cancels the heal at once.
        movementAmount *= 0.65f;
    }
    public void StartHealing(float healingAmount, float healingTime, Pickup p = null)
    {
        // A heal flagged as active but with no coroutine handle is reset, and its bar stopped,
        // before a new one starts; one that has a handle is left running.
        if (isHealing)
        {
            if (m_CurrentHealCoroutine == null)
            {
                isHealing = false;
                progress = 0;
                progressBar.StopAllProgress("Yo");
            }
            else
            {
                return;
            }
        }
        movementAmount = 0;
        // The amount is scaled by stats.Health(), so a healingAmount of 30 with a result of 1.5
        // passes 45 to the coroutine.
        m_CurrentHealCoroutine = StartCoroutine(Heal(healingAmount * player.stats.Health(), healingTime, p));
    }
    Coroutine m_CurrentHealCoroutine;
    IEnumerator Heal(float healingAmount, float healingTime, Pickup p = null)
    {
        if (isHealing)
        {
            yield break;
        }
        float t = 0;
        isHealing = true;
        while (t < healingTime && isHealing)
        {

            if (movementAmount > 0.5f)
            {
                isHealing = false;
                progress = 0;
                progressBar.StopAllProgress("Canceled");
                yield break;
            }
            t += Time.deltaTime;
            // For a 4 second heal, 1 second in gives a progress of 0.25; movement counting begins
            // once progress passes 0.1, after 0.4 seconds.
            progress = t / healingTime;

            yield return null;
        }
        if (p)
        {
            // The item is taken only after the wait, and only if the player still holds one;
            // otherwise the heal ends with no effect.
            if (player.m_inventory.GetCountOfItemInInventory(p.m_itemIndex) > 0)
            {
                player.m_inventory.RemoveItem(p.m_itemIndex, 1, Pickup.EquipSlots.None);
                InventoryUI.RepaintInventory();
            }
            else
            {
                isHealing = false;
                progress = 0;
                progressBar.StopAllProgress("No Heal!");
                yield break;
            }
        }
        if (PhotonServerConnector.IsNetworkMatch)
        {
            // Network matches send the item index and return before any local health change;
            // NetworkHealed resets the flags afterwards.
            m_NetworkPlayer.RequestHeal(p.m_itemIndex);
            InventoryUI.StopUsingItem();
            yield break;
        }
        isHealing = false;
        playerDeath.AssignNewHealth(playerDeath.health + healingAmount, true);

        progress = 0;
        progressBar.StopAllProgress("Done!");
    }

    public void NetworkHealed()
    {
        isHealing = false;
        progress = 0;
    }

}
