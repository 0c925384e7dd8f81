/*
 * Keeps two numbered tables of Curse prefabs, one for curses and one for blessings, each filled by
 * Load from its own folder only, without subfolders. Numbers follow load order from 0. Curses are
 * drawn uniformly, while blessing draws reroll rarer results. Name lookups compare curseName and
 * return the first match.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

[CreateAssetMenu]
public class CurseDatabase : SerializedScriptableObject
{
    private static CurseDatabase instance;

    [SerializeField] private Dictionary<int, CurseDataEntry> m_Curses;
    [SerializeField] private Dictionary<int, CurseDataEntry> m_Blessings;
    private Dictionary<Curse.Rarity, int[]> m_BlessingsByRarity;
    public LootPreset lp_blessings;
    public static CurseDatabase Instance
    {
        get
        {
            if (!instance)
            {
                instance = Resources.Load("CurseDatabase") as CurseDatabase;
            }
            return instance;
        }
    }
    public int BlessingCount => m_Blessings.Count;
    public int CurseCount => m_Curses.Count;

    private const string cursePath = "Assets/1 Prefabs/0. Curses/";
    private const string blessingPath = "Assets/1 Prefabs/1. Blessings/";
    /// <summary>
    /// Must run before any lookup. Calling it again rebuilds both tables from scratch, which can
    /// renumber entries.
    /// </summary>
    public void Load()
    {
        LoadCurses();
        LoadBlessings();
    }
    private void LoadCurses()
    {
        m_Curses = new();

        List<Curse> curses = GetAllCurses(cursePath);

        for (int i = 0; i < curses.Count; i++)
        {
            m_Curses.Add(i, new CurseDataEntry(curses[i], i));
        }
    }
    private void LoadBlessings()
    {
        m_Blessings = new();

        List<Curse> curses = GetAllCurses(blessingPath);

        for (int i = 0; i < curses.Count; i++)
        {
            m_Blessings.Add(i, new CurseDataEntry(curses[i], i));
        }
    }
    /// <summary>
    /// Picks uniformly, then keeps a Legendary with 1% chance, an Epic with 10% and a Rare with
    /// 30%, otherwise drawing again recursively. The checks run in sequence, so a replacement drawn
    /// in one branch is also tested by the later ones. For example, a Rare pick kept on a roll of
    /// 0.25 is returned, while a roll of 0.5 draws again.
    /// </summary>
    public CurseDataEntry GetRandomBlessing()
    {
        int itemcount = BlessingCount;
        // The integer overload excludes the upper bound, so i falls in 0..count-1, matching the
        // keys.
        int i = UnityEngine.Random.Range(0, itemcount);

        CurseDataEntry blessing = GetBlessingDataEntry(i);

        if (blessing.curse.rarity == Curse.Rarity.Legendary && UnityEngine.Random.value > 0.01f)
        {
            blessing = GetRandomBlessing();
        }
        if (blessing.curse.rarity == Curse.Rarity.Epic && UnityEngine.Random.value > 0.1f)
        {
            blessing = GetRandomBlessing();
        }

        if (blessing.curse.rarity == Curse.Rarity.Rare && UnityEngine.Random.value > 0.3f)
        {
            blessing = GetRandomBlessing();
        }

        return blessing;
    }

    /// <summary>
    /// Every curse is equally likely, with no rarity weighting.
    /// </summary>
    public CurseDataEntry GetRandomCurse()
    {
        int itemcount = CurseCount;
        int i = UnityEngine.Random.Range(0, itemcount);

        CurseDataEntry curse = GetCurseDataEntry(i);

        return curse;
    }

    private List<Curse> GetAllCurses(string dir)
    {
        List<Curse> lootableItems = PrefabLoader.LoadAllPrefabsOfType<Curse>(dir);
        return lootableItems;
    }
    /// <summary>
    /// Returns the table key of the first curse with the same curseName, and throws when none
    /// matches rather than returning int.MinValue.
    /// </summary>
    public int GetCurseIndex(Curse curse)
    {
        foreach (var item in m_Curses)
        {
            if (item.Value.curse.curseName == curse.curseName)
                return item.Key;
        }
        throw new System.Exception("Cant Find Blessing: " + curse.curseName);
    }
    /// <summary>
    /// Matches by curseName alone.
    /// </summary>
    public bool HasBlessing(string blessingName)
    {
        foreach (var item in m_Blessings)
        {
            if (item.Value.curse.curseName == blessingName)
                return true;
        }

        return false;
    }
    /// <summary>
    /// Like GetCurseIndex, but searches blessings, and also throws when absent.
    /// </summary>
    public int GetBlessingIndex(Curse blessing)
    {
        foreach (var item in m_Blessings)
        {
            if (item.Value.curse.curseName == blessing.curseName)
                return item.Key;
        }

        throw new System.Exception("Cant Find Blessing: " + blessing.curseName);
    }
    /// <summary>
    /// An unknown number returns a null curse with Index int.MinValue.
    /// </summary>
    public CurseDataEntry GetBlessingDataEntry(int index)
    {
        if (!m_Blessings.ContainsKey(index))
        {
            return new CurseDataEntry(null, int.MinValue);
        }

        return m_Blessings[index];
    }
    /// <summary>
    /// Same sentinel rule as for blessings.
    /// </summary>
    public CurseDataEntry GetCurseDataEntry(int index)
    {
        if (!m_Curses.ContainsKey(index))
        {
            return new CurseDataEntry(null, int.MinValue);
        }

        return m_Curses[index];
    }
}

[System.Serializable]
public struct CurseDataEntry
{

    public Curse curse;
    public int Index;

    public CurseDataEntry(Curse curse, int index)
    {
        this.curse = curse;
        Index = index;
    }

}
