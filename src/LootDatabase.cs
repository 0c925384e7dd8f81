/*
 * Keeps the item table as a serialized dictionary from integer index to an entry, and reaches it
 * through a singleton loaded lazily from Resources. Each entry holds the prefab, its Pickup, icons
 * and review data. GetAllLoot gathers Pickup prefabs from a folder and from every subfolder
 * beneath it. AssignPickup sorts a pickup into a weapon type by the components it carries.
 */
using Sirenix.OdinInspector;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

[CreateAssetMenu]
public class LootDatabase : SerializedScriptableObject
{
    [SerializeField]
    private Dictionary<int, ItemDataEntry> items;

    public PhysicMaterial batchedMaterial;

    static LootDatabase instance;

    const string lootPath = "Assets/1 Prefabs/Loot/";
    const string blessingLootPath = "Assets/1 Prefabs/Loot/Blessings";

    public static LootDatabase Instance
    {
        get
        {
            // Unity's overloaded bool test also treats a destroyed asset as missing, so a stale
            // cached reference triggers a fresh load.
            if (!instance)
            {
                instance = (LootDatabase)Resources.Load("Loot Database");
            }
            return instance;
        }
    }

    public int ItemCount { get { return items.Count; } }

    public List<Pickup> Load()
    {
		return null;
    }

    /// <summary>
    /// The checks run in a fixed order and the first match wins. A pickup with both a HealingItem
    /// and a Grenade counts as Health, and one matching none of the checks falls through to Ammo.
    /// </summary>
    public Pickup.WeaponType AssignPickup(Pickup p)
    {
        if (p.GetComponent<HealingItem>() != null)
        {
            return Pickup.WeaponType.Health;
        }
        else if (p.GetComponent<Grenade>() != null)
        {
            return Pickup.WeaponType.Grenade;
        }
        else if (p.TABGWeapon != null)
        {
            return Pickup.WeaponType.Weapon;
        }
        else if (p.GetComponent<WeaponAttatchment>() != null)
        {
            return Pickup.WeaponType.WeaponAttatchment;
        }
        else if (p.GetComponent<TranscentionOrb>() != null)
        {
            return Pickup.WeaponType.OtherConsumable;
        }
        else if (p.GetComponent<GearPickup>() != null)
        {
            return Pickup.WeaponType.Armor;
        }
        else if (p.GetComponent<BlessingPickup>())
        {
            return Pickup.WeaponType.Blessing;
        }
        else
        {
            return Pickup.WeaponType.Ammo;
        }
    }

    public List<Pickup> GetAllLoot(string dir)
    {
        List<Pickup> items = PrefabLoader.LoadAllPrefabsOfType<Pickup>(dir);

        // GetDirectories returns only immediate children, and the recursive call descends further.
        // Results come parent-first, followed by each subtree in turn.
        var dirs = Directory.GetDirectories(dir);

        foreach (var d in dirs)
        {

            foreach(var i in GetAllLoot(d))
            {
                items.Add(i);
            }

        }

        return items;
    }


    public ItemDataEntry[] GetPickups()
    {
        return this.items.Values.ToArray();
    }

    public List<Pickup> GetAllLoot()
    {
        return GetAllLoot(lootPath);
    }

    public bool HasDataEntry(int index)
    {
        return items.ContainsKey(index);
    }

    public ItemDataEntry GetDataEntry(int index)
    {
        // Throws for an index with no entry, so check with HasDataEntry first.
        return items[index];
    }

    public Dictionary<string, float> Ratings { get; private set; }

}

[System.Serializable]
public struct ItemDataEntry
{
    public GameObject prefab;
    public Pickup pickup;
    public Sprite icon;
    public Sprite weaponIcon;

    public ReviewData review;

    public ItemDataEntry(GameObject prefab, Sprite icon, Sprite weaponIcon, ReviewData review)
    {
        this.prefab = prefab;
        this.pickup = prefab.GetComponent<Pickup>();
        this.icon = icon;
        this.weaponIcon = weaponIcon;
        this.review = review;
    }

    public void GiveRating(float rating)
    {
        // ItemDataEntry is a struct but ReviewData is a class, so a copied entry still shares the
        // same ReviewData. Setting the score here is seen through every copy.
        this.review.score = rating;
    }
}


[System.Serializable]
public class ReviewData
{
    public float score = 3;
    public WrittenReview[] writtenReviews = new WrittenReview[0];
}

[System.Serializable]
public class WrittenReview
{
    public string reviewText;
    public float reviewScore;

}
