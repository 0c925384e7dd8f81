/*
 * Holds the catalogue of character gear prefabs keyed by index and saves the player's chosen gear
 * loadout locally. Load walks the gear folder and its subfolders, builds the index-to-entry
 * dictionary, and tags each subfolder item with the gear type named by its folder. Init copies
 * each dictionary key into its Gear's Index, so lookups and the gear objects agree. SaveLocalGear
 * and LoadLocalGear store the loadout as comma-separated indices with the database version
 * appended last. A saved loadout whose version no longer matches is discarded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

[CreateAssetMenu]
public class GearDatabase : Sirenix.OdinInspector.SerializedScriptableObject
{
    /// <summary>
    /// Preferences key that holds the saved loadout string.
    /// </summary>
    private static string GEAR_KEY = "PLAYER_GEAR";

    [SerializeField]
    int m_databaseVersion;

    [SerializeField]
    Dictionary<int, GearDataEntry> m_items;

    [SerializeField]
    private Material[] m_materials;

    private static GearDatabase instance;
    /// <summary>
    /// On first access this loads the asset named "Gear Database" from Resources and runs Init on
    /// it once; later calls return the cached asset.
    /// </summary>
    public static GearDatabase Instance {
        get {
            if (!instance) {
                instance = Resources.Load("Gear Database") as GearDatabase;

                instance.Init();
            }
            return instance;
        }
    }

    public int Version {
        get {
            return m_databaseVersion;
        }
    }

    public int ItemCount {
        get {
            return m_items.Count;
        }
    }

    const string gearPath = "Assets/1 Prefabs/CharacterGear/";

    /// <summary>
    /// Writes each dictionary key into its Gear's Index, so a Gear always knows its own catalogue
    /// key.
    /// </summary>
    public void Init() {
        if (m_items == null) {
            m_items = new Dictionary<int, GearDataEntry>();
        }
        foreach (KeyValuePair<int, GearDataEntry> kvp in m_items) {
            kvp.Value.m_gear.Index = (kvp.Key);
        }
    }

    /// <summary>
    /// Linear scan over every entry; returns an empty list when no gear has the type.
    /// </summary>
    public List<GearDataEntry> GetGearList(Gear.GearType gearType) {
        List<GearDataEntry> gear = new List<GearDataEntry>();
        foreach (KeyValuePair<int, GearDataEntry> kvp in m_items) {
            if (kvp.Value.m_gear.GearT == gearType) {
                gear.Add(kvp.Value);
            }
        }
        return gear;
    }
    /// <summary>
    /// Joins the indices with commas and appends the current version; with indices [3, 7] and
    /// version 2 the stored string is "3,7,2".
    /// </summary>
    public void SaveLocalGear(int[] gearData) {
        string data = string.Empty;
        for (int i = 0; i < gearData.Length; i++) {
            data += gearData[i] + ",";
        }
        data += Instance.Version;
        ObscuredPrefs.SetString(GEAR_KEY, data);
        ObscuredPrefs.Save();
    }
    /// <summary>
    /// Returns an empty array when nothing is saved. Also returns empty, and deletes the key, when
    /// the last field differs from the current Version.
    /// </summary>
    public int[] LoadLocalGear() {
        if (!ObscuredPrefs.HasKey(GEAR_KEY)) {
            return new int[0];
        }
        string[] dataString = ObscuredPrefs.GetString(GEAR_KEY).Split(new char[] { ',' });

        // check version is valid
        string ver = dataString[dataString.Length - 1];
        string currVer = Instance.Version.ToString();
        if (ver != currVer) {
            ObscuredPrefs.DeleteKey(GEAR_KEY);
            ObscuredPrefs.Save();
            return new int[0];
        }

        // The version field is excluded, so "3,7,2" gives two entries, 3 and 7.
        int[] myArray = new int[dataString.Length - 1];
        for (int i = 0; i < myArray.Length; ++i) {
            // A field that fails to parse becomes 0.
            Int32.TryParse(dataString[i], out int value);
            myArray[i] = value;
        }
        return myArray;
    }
    /// <summary>
    /// Replaces the whole dictionary, so indices are simply positions in the list GetAllGear
    /// returns.
    /// </summary>
    public List<Gear> Load() {
        m_items = new Dictionary<int, GearDataEntry>();
        List<Gear> items = GetAllGear(gearPath);
        for (int i = 0; i < items.Count; i++) {
            GearDataEntry entry = new GearDataEntry(items[i].gameObject, i);
            m_items.Add(i, entry);
        }
        return items;
    }

    /// <summary>
    /// Prefabs directly in dir keep their GearT. For each subfolder, the upper-cased folder name is
    /// parsed as a case-sensitive GearType and assigned to every item found below it. A nested item
    /// is therefore retagged at each level on the way up, so the subfolder directly under the first
    /// dir wins. Folders whose name contains "NEW" drop their items. A name that matches no
    /// GearType makes Enum.Parse throw.
    /// </summary>
    public List<Gear> GetAllGear(string dir) {
        List<Gear> allGear = PrefabLoader.LoadAllPrefabsOfType<Gear>(dir);
        string[] subdirs = Directory.GetDirectories(dir);
        for (int i = 0; i < subdirs.Length; i++) {
            List<Gear> subgear = GetAllGear(subdirs[i]);
            for (int j = 0; j < subgear.Count; j++) {
                string[] info = subdirs[i].Split(new char[] { '/' });
                string typeText = info[info.Length - 1].ToUpper();
                if (typeText.Contains("NEW"))
                {
                    continue;
                }
                Gear.GearType gType = (Gear.GearType)System.Enum.Parse(typeof(Gear.GearType), typeText);
                subgear[j].GearT = gType;
                allGear.Add(subgear[j]);
            }
        }
        return allGear;
    }

    /// <summary>
    /// Throws KeyNotFoundException for an index that is not in the catalogue.
    /// </summary>
    public GearDataEntry GetDataEntry(int index) {
        return m_items[index];
    }


    public Material GetMaterial(int index) {
        return m_materials[index];
    }
}
/// <summary>
/// One catalogue entry: the prefab, its Gear component and its index.
/// </summary>
[System.Serializable]
public struct GearDataEntry
{
    public GameObject m_prefab;

    [HideInInspector]
    public Gear m_gear;

    public int m_index;
    public GearDataEntry(GameObject prefab, int index)
    {
        m_prefab = prefab;
        m_gear = prefab.GetComponent<Gear>();
        m_index = index;
    }
}
