/*
 * Stores loot presets and match modifiers, where each modifier bundles a title, description, icon,
 * rarity, loot preset, curses and starting items. GetMatchModifier returns a modifier by array
 * position and gives null for a bad index. GetNewMatchModifier draws one at random, weighted by
 * rarity. The database itself is loaded lazily from Resources through Instance.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MatchModifier
{
    public int Index;
    public string ModifierTitle;
    public string ModifierDescription;
    public Sprite Icon;

    [Space(15)]
    public Curse.Rarity Rarity;
    public LootPreset Preset;

    public Curse[] Curses;

    public List<Pickup> ItemsToSpawnWith;
}

[CreateAssetMenu]
public class TABGLootPresetDatabase : SerializedScriptableObject
{
    private const string LOOT_PATH = "Assets/6 LootPresets/";
    private const string BLESSING_LOOT_PATH = "Assets/1 Prefabs/Loot/Blessings";
    [HideInInspector]
    [SerializeField]
    private LootPreset[] m_LootPresets;
    [SerializeField]
    private MatchModifier[] m_MatchModifiers;


    static TABGLootPresetDatabase instance;

    public static TABGLootPresetDatabase Instance
    {
        get
        {
            if (!instance)
            {
                instance = (TABGLootPresetDatabase)Resources.Load("TABGLootPresetDatabase");
            }
            return instance;
        }
    }

    public LootPreset[] GetAllLootPresets()
    {
        

        return m_LootPresets;
    }

    /// <summary>
    /// The index is a position in the array, not the MatchModifier.Index field.
    /// </summary>
    public MatchModifier GetMatchModifier(int index)
    {
        if (m_MatchModifiers == null)
        {
            return null;
        }

        if (index < 0 || index >= m_MatchModifiers.Length)
        {
            return null;
        }

        return m_MatchModifiers[index];
    }

    public MatchModifier GetNewMatchModifier()
    {
        MatchModifier matchModifier = null;
        float modifierRange = 0;
        int modifierLength = m_MatchModifiers.Length;

        // Each modifier's weight comes from its rarity: Common 10, Rare 0.05, Epic 0.01, Legendary
        // 0.001. The multiplier scales every rarity except Common.
        float multiplier = 0.1f;

        float commonChance = 10f;
        float rareChance = 0.5f*multiplier;
        float epicChance = 0.1f*multiplier;
        float legendaryChance = 0.01f*multiplier;


        for (int i = 0; i < modifierLength; i++)
        {
            var m = m_MatchModifiers[i];

            if(m.Rarity == Curse.Rarity.Common)
            {
                modifierRange += commonChance;
            }

            if (m.Rarity == Curse.Rarity.Rare)
            {
                modifierRange += rareChance;
            }

            if (m.Rarity == Curse.Rarity.Epic)
            {
                modifierRange += epicChance;
            }

            if (m.Rarity == Curse.Rarity.Legendary)
            {
                modifierRange += legendaryChance;
            }

        }

        // Example: two Commons and one Rare give a range of 20.05. A roll of 12 minus 10 is still
        // positive, and minus a further 10 it reaches -8, so the second Common is picked.
        float random = UnityEngine.Random.Range(0, modifierRange);
        for (int i = 0; i < modifierLength; i++)
        {
            var m = m_MatchModifiers[i];

            if (m.Rarity == Curse.Rarity.Common)
            {
                random -= commonChance;
            }

            if (m.Rarity == Curse.Rarity.Rare)
            {
                random -= rareChance;
            }

            if (m.Rarity == Curse.Rarity.Epic)
            {
                random -= epicChance;
            }

            if (m.Rarity == Curse.Rarity.Legendary)
            {
                random -= legendaryChance;
            }


            // A modifier whose Rarity matches none of the four checks adds no weight. It is chosen
            // only if the running value is already at or below zero when the loop reaches it.
            if (random <= 0)
            {
                matchModifier = m_MatchModifiers[i];
                break;
            }
        }

        // Stays null when the array is empty, because the loop never runs.
        return matchModifier;
    }
}
