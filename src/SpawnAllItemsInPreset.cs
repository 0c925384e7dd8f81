/*
 * Lays out every loot entry of a preset as a grid in front of this object. Entries are sorted into
 * one column per rarity, judged by the blessing rarity of each entry's first loot prefab.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnAllItemsInPreset : MonoBehaviour
{
	public LootPreset preset;
	// Start is called before the first frame update
	void Start()
	{

		List<LootDropWrapper> commonList = new List<LootDropWrapper>();
		List<LootDropWrapper> rareList = new List<LootDropWrapper>();
		List<LootDropWrapper> epicList = new List<LootDropWrapper>();
		List<LootDropWrapper> legendaryList = new List<LootDropWrapper>();

		for (int i = 0; i < preset.loot.Count; i++)

		{

			// The first m_loot element of each entry must carry a BlessingPickup. An entry whose
			// rarity is none of these four joins no list and is not spawned.
			if (preset.loot[i].m_loot[0].loot.GetComponent<BlessingPickup>().currentBlessing.rarity == Curse.Rarity.Common) commonList.Add(preset.loot[i]);

			if (preset.loot[i].m_loot[0].loot.GetComponent<BlessingPickup>().currentBlessing.rarity == Curse.Rarity.Rare) rareList.Add(preset.loot[i]);

			if (preset.loot[i].m_loot[0].loot.GetComponent<BlessingPickup>().currentBlessing.rarity == Curse.Rarity.Epic) epicList.Add(preset.loot[i]);
			if (preset.loot[i].m_loot[0].loot.GetComponent<BlessingPickup>().currentBlessing.rarity == Curse.Rarity.Legendary) legendaryList.Add(preset.loot[i]);
		}

		for (int i = 0; i < commonList.Count; i++)
		{
			// Rows are 0.6 units apart along forward, and each rarity column is 1 unit further
			// right. For example, the third rare entry (i=2) lands 1.2 forward and 1 right.
			Instantiate(commonList[i].m_loot[0].loot, transform.position + transform.forward * i * 0.6f + transform.right * 0, Quaternion.identity);
		}
		for (int i = 0; i < rareList.Count; i++)
		{
			Instantiate(rareList[i].m_loot[0].loot, transform.position + transform.forward * i * 0.6f + transform.right * 1, Quaternion.identity);
		}
		for (int i = 0; i < epicList.Count; i++)
		{
			Instantiate(epicList[i].m_loot[0].loot, transform.position + transform.forward * i * 0.6f + transform.right * 2, Quaternion.identity);
		}
		for (int i = 0; i < legendaryList.Count; i++)
		{
			Instantiate(legendaryList[i].m_loot[0].loot, transform.position + transform.forward * i * 0.6f + transform.right * 3, Quaternion.identity);
		}
	}

}
