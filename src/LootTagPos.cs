/*
 * Marker component for a loot position, holding an optional LootPreset reference set in the
 * inspector.
 */
using UnityEngine;

public class LootTagPos : MonoBehaviour
{
	public LootPreset lootPresetOverride;
}
