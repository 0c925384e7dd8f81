/*
 * Picks one vehicle prefab at random, with a chance proportional to each entry's m_Rarity, so a
 * larger value means a more frequent pick.
 */
using System;
using UnityEngine;

public class VehicleSpawn : MonoBehaviour
{
    [Serializable]
    public class Wrapper
    {
        public GameObject m_Vehicle;

        public float m_Rarity;
    }

    public Wrapper[] spawns;

    public GameObject GetRandomVehicle()
    {
        GameObject result = null;
        float totalRarity = 0f;
        for (int i = 0; i < spawns.Length; i++)
        {
            totalRarity += spawns[i].m_Rarity;
        }
        float roll = UnityEngine.Random.Range(0f, totalRarity);
        float cumulative = 0f;
        for (int j = 0; j < spawns.Length; j++)
        {
            cumulative += spawns[j].m_Rarity;
            // With rarities 1 and 3 (total 4), a roll of 2.5 is past the first bound of 1 and
            // below 4, so the second vehicle is picked. An empty array gives null.
            if (roll < cumulative)
            {
                result = spawns[j].m_Vehicle;
                break;
            }
        }
        return result;
    }
}
