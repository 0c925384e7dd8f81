/*
 * Builds weighted loot tables in which each LootDropWrapper pairs a bundle of Loot with a
 * spawnRate weight. GetWeaponToSpawn picks one bundle with probability proportional to its weight.
 * LootCatergory pairs a preset with a rarity multiplier. The remaining methods are editor helpers:
 * they label entries by their first prefab's name, log null prefabs, and replace ammo in a bundle
 * with the ammo type of a gun in the same bundle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LootCatergory
{
    public LootPreset lootPreset;
    public float rarityMultiplier = 1.0f;
}

[CreateAssetMenu]
public class LootPreset : ScriptableObject
{
    public List<LootDropWrapper> loot;
    public bool m_forceSpawn;

    public Loot[] GetWeaponToSpawn()
    {
        float spawnRange = 0;

        for (int i = 0; i < loot.Count; i++)
        {
            spawnRange += loot[i].spawnRate;
        }

        float random = UnityEngine.Random.Range(0, spawnRange);

        float currentRange = 0;

        for (int i = 0; i < loot.Count; i++)
        {
            // Each bundle owns the interval [currentRange, currentRange + spawnRate). For example,
            // weights 1 and 3 give a total of 4, and a roll of 2.5 falls past [0,1) into [1,4),
            // returning the second bundle.
            if (currentRange <= random && currentRange + loot[i].spawnRate > random)
            {
                return loot[i].m_loot;
            }

            currentRange += loot[i].spawnRate;
        }

        // Reached only when no interval matched, for example with an empty list or a roll exactly
        // equal to the total, in which case the last bundle is returned.
        if (this.loot.Count == 0)
            return new Loot[0];

        return this.loot[this.loot.Count - 1].m_loot;
    }

    public void SetNames()
    {
        for (int i = 0; i < loot.Count; i++)
        {
            this.loot[i].lootName = (this.loot[i].m_loot != null && this.loot[i].m_loot.Length > 0 && this.loot[i].m_loot[0].loot != null) ? this.loot[i].m_loot[0].loot.name : "Missing";
        }
    }

    public void CheckForNull()
    {
        bool valid = true;
        for (int i = 0; i < this.loot.Count; i++)
        {
            for (int j = 0; j < this.loot[i].m_loot.Length; j++)
            {
                if(this.loot[i].m_loot[j].loot == null)
                {
                    Debug.Log(this.loot[i].lootName + " (" + i + ") is null");
                    valid = false;
                }
            }
        }

        if (valid)
            Debug.Log("No loot is null");
    }

    public void FixAmmoTypes()
    {
        for(int i = 0; i < this.loot.Count; i++)
        {
            // If one bundle holds several guns, the last gun found decides the ammo type used for
            // every ammo entry in it.
            GameObject commonAmmo = null;
            for (int j = 0; j < this.loot[i].m_loot.Length; j++)
            {
                var g = this.loot[i].m_loot[j].loot != null ? this.loot[i].m_loot[j].loot.GetComponent<Gun>() : null;

                if(g)
                {
                    commonAmmo = g.m_ammoType;
                }
            }

            if(commonAmmo)
            {
                for (int j = 0; j < this.loot[i].m_loot.Length; j++)
                {
                    var p = this.loot[i].m_loot[j].loot != null ? this.loot[i].m_loot[j].loot.GetComponent<Pickup>() : null;

                    if(p && p.weaponType == Pickup.WeaponType.Ammo)
                    {
                        // Only the loot prefab of this entry is swapped, in place within the
                        // bundle.
                        this.loot[i].m_loot[j].loot = commonAmmo;
                    }
                }
            }
        }
    }

}

[System.Serializable]
public class LootDropWrapper
{
    [HideInInspector]
    public string lootName;
    [Space(30)]
    public Loot[] m_loot;
    public float spawnRate;

    public LootDropWrapper(GameObject[] loot)
    {
        this.spawnRate = 1.0f;
        this.m_loot = null;
    }

}
