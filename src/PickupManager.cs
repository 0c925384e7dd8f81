/*
 * Culls pickups that are far from the local player. Pickups register themselves with a single
 * static instance, and a coroutine checks them in small batches several times per second. It
 * deactivates those beyond the distance threshold and reactivates those within it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PickupManager : MonoBehaviour
{

    public List<Pickup> m_Pickups;

    public float m_DistanceThreshold = 10;
    public int m_IncreamentsPerCycle = 10;
    public float m_CyclesPerSecond = 20;

    private Player m_localPlayer;

    /// <summary>
    /// The last manager to run Awake becomes the instance. Registrations made while no instance
    /// exists are dropped.
    /// </summary>
    public static PickupManager instance;

    private int m_lastIndex;

    public static void RegisterPickup(Pickup pickup)
    {
        if (instance)
        {
            instance.m_Pickups.Add(pickup);
        }
    }

    public static void UnregisterPickup(Pickup pickup)
    {
        if (instance)
        {
            instance.m_Pickups.Remove(pickup);
        }
    }

    private void Awake()
    {
        if (instance != null)
        {
            Debug.LogError("Pickup Manager already exists. Trying to create a new one. Make sure you only have one InventoryUI and it was cleaned up correctly.");
        }

        instance = this;
    }

    private void Start()
    {
        m_localPlayer = Player.localPlayer;

        StartCoroutine(CheckPickupDistances());
    }

    /// <summary>
    /// With the defaults of 10 pickups per cycle and 20 cycles per second, about 200 pickups are
    /// checked each second.
    /// </summary>
    private IEnumerator CheckPickupDistances()
    {
        while (true)
        {
            for (int i = 0; i < m_IncreamentsPerCycle; i++)
            {
                // Reaching the end of the list resets the index to 0 and ends the cycle early.
                // With 25 pickups, the cycles cover 0–9, 10–19 and 20–24, then start over.
                if (m_lastIndex + i >= m_Pickups.Count)
                {
                    m_lastIndex = 0;
                    break;
                }

                if (m_localPlayer == null)
                {
                    m_localPlayer = Player.localPlayer;

                    if (m_localPlayer == null)
                    {
                        // With no local player, the batch stops without advancing, so the same
                        // pickups are checked again next cycle.
                        break;
                    }
                }

                // Distance is measured to the player's hip. Pickups flagged shouldNotBeCulled
                // always take the branch that activates them.
                if (Vector3.Distance(m_Pickups[m_lastIndex + i].transform.position, m_localPlayer.m_hip.transform.position) > m_DistanceThreshold && !m_Pickups[m_lastIndex + i].shouldNotBeCulled)
                {
                    // The activeSelf checks skip SetActive calls when the state would not change.
                    if (m_Pickups[m_lastIndex + i].gameObject.activeSelf)
                    {
                        m_Pickups[m_lastIndex + i].gameObject.SetActive(false);
                    }
                }
                else
                {
                    if (!m_Pickups[m_lastIndex + i].gameObject.activeSelf)
                    {
                        m_Pickups[m_lastIndex + i].gameObject.SetActive(true);
                    }
                }

                // The index advances only after a full batch. Shorter batches end at the reset
                // above.
                if(i == m_IncreamentsPerCycle - 1)
                {
                    m_lastIndex += i + 1;
                }

            }

            yield return new WaitForSeconds(1f / m_CyclesPerSecond);
        }
    }

}
