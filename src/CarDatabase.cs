/*
 * Builds a number-to-vehicle-prefab table and serves lookups from a single shared asset that
 * Instance loads from Resources on first use and then caches. Load gathers every Car prefab under
 * the vehicle folder and its subfolders, and numbers their GameObjects by list position from 0 up.
 * Lookups go by number, or by an object's name with instance suffixes removed.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using System.IO;

[CreateAssetMenu]
public class CarDatabase : SerializedScriptableObject
{
    private static CarDatabase instance;

    /// <summary>
    /// After Load, keys run 0..Count-1 with no gaps, and each entry's Index equals its key.
    /// </summary>
    [SerializeField] private Dictionary<int, CarDataEntry> items;
    public static CarDatabase Instance
    {
        get
        {
            if (!instance)
            {
                instance = Resources.Load("CarDatabase") as CarDatabase;
            }
            return instance;
        }
    }
    public int ItemCount => items.Count;

    private const string lootPath = "Assets/1 Prefabs/Vehicles/";

    public void Load()
    {
        items = new();

        // The top folder's prefabs come first, then each subfolder depth-first, so adding or
        // removing a prefab can shift the numbers of all later ones.
        List<Car> lootableItems = GetAllLoot(lootPath);

        for (int i = 0; i < lootableItems.Count; i++)
        {
            items.Add(i, new CarDataEntry(lootableItems[i].gameObject, i));
        }
    }
    /// <summary>
    /// Recurses into every subdirectory, appending deeper results after the current folder's own
    /// prefabs.
    /// </summary>
    public List<Car> GetAllLoot(string dir)
    {
        List<Car> lootableItems = PrefabLoader.LoadAllPrefabsOfType<Car>(dir);
        string[] subDirs = Directory.GetDirectories(dir);
        foreach (var subDir in subDirs)
        {
            foreach (Car lootableItem in GetAllLoot(subDir))
            {
                lootableItems.Add(lootableItem);
            }
        }
        return lootableItems;
    }
    /// <summary>
    /// An unknown number yields an entry with a null prefab and Index int.MinValue instead of
    /// throwing.
    /// </summary>
    public CarDataEntry GetDataEntry(int index)
    {
        if (!items.ContainsKey(index))
        {
            return new CarDataEntry(null, int.MinValue);
        }

        return items[index];
    }

    /// <summary>
    /// Compares names lower-cased, with the instance name cut at its first '(' and trimmed, so
    /// "Truck (Clone)" matches prefab "truck". The first match wins, and int.MinValue means none.
    /// </summary>
    public int GetIndexOfEntry(GameObject car)
    {
        foreach (var item in items)
        {
            if (item.Value.prefab.name.ToLower() == car.name.Split('(')[0].Trim().ToLower())
            {
                return item.Value.Index;
            }
        }
        return int.MinValue;
    }
}

[System.Serializable]
public struct CarDataEntry
{

    public GameObject prefab;
    public int Index;

    public CarDataEntry(GameObject prefab, int index)
    {
        this.prefab = prefab;
        Index = index;
    }

}
