/*
 * Picks one loot preset for a brawl zone and applies it to the active loot layout and its copies.
 * Init chooses a random BrawlLootPreset, rerolling by recursion according to its redoChance. It
 * then assigns the matching tier preset to each LootTAG by its parent's name and lets each decide.
 * Finally it copies the preset and decided loot, index by index, into every LootTAG under the
 * zone's children.
 */
using System;
using UnityEngine;
using Landfall.Network;


public class BrawlLootSelector : MonoBehaviour
{
    public Transform teamLootParent;
    public Transform soloLootParent;
    public BrawlLootPreset[] lootPresets;
    public LootPreset[] selectedLootPool;

    public void Init()
    {
        int randomLootspot = UnityEngine.Random.Range(0, lootPresets.Length);

        // A preset with redoChance 0.3 is rerolled about 30% of the times it is drawn; a value of
        // 0 always keeps it.
        if (lootPresets[randomLootspot].redoChance > UnityEngine.Random.value)
        {
            this.Init();
            return;
        }

        // Chech what loot prefab players are using
        Transform lootParent = teamLootParent.gameObject.activeInHierarchy ? teamLootParent : soloLootParent;

        // Get the current zone parent
        Transform zoneBuilding = lootParent.parent;

        LootTAG[] parentLoots = lootParent.GetComponentsInChildren<LootTAG>();

        // Set all tags in the prefab
        for (int i = 0; i < parentLoots.Length; i++)
        {
            if (parentLoots[i] == null) continue;

            // The tier comes from the parent object's name; tags under any other parent keep their
            // preset but still call DecideYou.
            if (parentLoots[i].transform.parent.name == "High")
            {
                parentLoots[i].lootPreset = lootPresets[randomLootspot].highLoots;
            }
            if (parentLoots[i].transform.parent.name == "Med")
            {
                parentLoots[i].lootPreset = lootPresets[randomLootspot].medLoots;
            }
            if (parentLoots[i].transform.parent.name == "Low")
            {
                parentLoots[i].lootPreset = lootPresets[randomLootspot].lowLoots;
            }
            if (parentLoots[i].transform.parent.name == "Attach")
            {
                parentLoots[i].lootPreset = lootPresets[randomLootspot].attachLoot;
            }

            parentLoots[i].DecideYou();
        }

        // Set all loots in the prefab we already spawned, these are the loots clients are using for their randomization
		for (int i = 0; i < zoneBuilding.childCount; i++)
		{
            LootTAG[] currentPrefabSpawnedLoots = zoneBuilding.GetChild(i).gameObject.GetComponentsInChildren<LootTAG>();

			for (int j = 0; j < currentPrefabSpawnedLoots.Length; j++)
			{
				// Matching is by index, so each child must list its LootTAGs in the same order as
				// lootParent for the copied loot to line up.
				if (currentPrefabSpawnedLoots[j] != null && parentLoots[j] != null && parentLoots[j].lootPreset != null)
				{
					currentPrefabSpawnedLoots[j].lootPreset = parentLoots[j].lootPreset;

                    currentPrefabSpawnedLoots[j].GiveDecidedLoot(parentLoots[j].GetLoot());
                }
			}
		}
    }
}

[System.Serializable]
public class BrawlLootPreset
{
    public LootPreset highLoots;
    public LootPreset medLoots;
    public LootPreset lowLoots;
    public LootPreset attachLoot;

    public float redoChance;
}
