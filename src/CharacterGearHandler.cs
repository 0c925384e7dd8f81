/*
 * Equips a character with gear prefabs, at most one per GearType, and records each spawned Gear in
 * a dictionary keyed by type. AttachGear either stitches a skinned prefab onto the armature
 * catalog built in Init or parents it to a head, torso or foot bone. It then hides pieces flagged
 * to vanish under armor or a helmet, and RemoveGear undoes that hiding. The int-array overload
 * reads flat pairs of gear and material indices, the same layout GetAllGearIndices writes in enum
 * order.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterGearHandler : MonoBehaviour
{
    private Dictionary<Gear.GearType, Gear> m_gearObjects = new Dictionary<Gear.GearType, Gear>();
    private Stitcher.TransformCatalog m_catalog;

    private System.Action m_OnAttachedGearAction;

    [SerializeField] private Transform m_transformHead;
    [SerializeField] private Transform m_transformTorso;
    [SerializeField] private Transform m_transformFootLeft;
    [SerializeField] private Transform m_transformFootRight;

    [SerializeField] private bool m_loadGearOnStart = false;

    private Player m_player;
    
    private void Awake()
    {
        Init();
        m_player = GetComponent<Player>();
    }

    private void Start()
    {
        // Saved gear loads on Start only for a character under local control, after Awake has
        // built the catalog and found the Player.
        if(m_loadGearOnStart && m_player.m_hasControl.hasControl) //Make this only happen to the local player, not other players
            AttachGear(GearDatabase.Instance.LoadLocalGear());
    }

    public void Init()
    {
        if (m_catalog != null)
            return;

        else
        {
            m_catalog = new Stitcher.TransformCatalog(transform.FindChildRecursive("Armature"), Stitcher.TransformCatalog.RigType.Human);
        }
    }

    public void AddOnAttachedGearAction(System.Action a)
    {
        m_OnAttachedGearAction += a;
    }

    public void UpdateAttachedGear()
    {
        if (m_OnAttachedGearAction != null)
            m_OnAttachedGearAction();
    }

    public Gear AttachGear(Gear prefab)
    {
        // A type that is already equipped is left as it is and null is returned, so replacing gear
        // means calling RemoveGear first.
        if (m_gearObjects.ContainsKey(prefab.GearT))
        {
            return null;
        }

        GameObject gearObject = Instantiate(prefab.gameObject);
        GameObject[] objs = new GameObject[0];
        var gear = gearObject.GetComponent<Gear>();
        // The index is copied by hand from the prefab so that GetGearIndex can report which
        // database entry this instance came from.
        gear.Index = prefab.Index;
            
        // Putting on armor or a helmet hides already-equipped pieces flagged for that case; the
        // new piece's own flags are checked further down.
        if(prefab.GearT == Gear.GearType.ARMOR)
        {
            var pair = m_gearObjects;
            foreach (var p in pair)
            {
                if(p.Value.HideIfArmor)
                    p.Value.SetObjectsActive(false);
            }
        }
        
        if(prefab.GearT == Gear.GearType.HELMET)
        {
            foreach (var p in m_gearObjects)
            {
                if(p.Value.HideIfHelmet)
                    p.Value.SetObjectsActive(false);
            }
        }

        //Test if gear is skinned using stitching or brick like
        if (prefab.Equip == Gear.EquipType.SKINNED)
        {
            objs = Stitcher.Stitch(gearObject, gameObject, m_catalog); //Skinned mesh
        }
        else // Bone Attached
        {
            switch (prefab.GearT)
            {
                case Gear.GearType.HEAD:
                case Gear.GearType.HELMET:
                    gearObject.transform.SetParent(m_transformHead, false);
                    objs = new GameObject[] { gearObject };
                    break;

                case Gear.GearType.ARMOR:
                    gearObject.transform.SetParent(m_transformTorso, false);
                    objs = new GameObject[] { gearObject };
                    break;

                // Feet spawn a second, X-mirrored instance for the right foot. It is registered on
                // the left Gear through AddObject, so hiding, recoloring and Remove treat both as
                // one item.
                case Gear.GearType.FEET:
                    gearObject.transform.SetParent(m_transformFootLeft, false);
                    GameObject rightFoot = Instantiate(prefab.gameObject);
                    rightFoot.transform.SetParent(m_transformFootRight, false);

                    Vector3 scale = rightFoot.transform.localScale;
                    scale.x *= -1f;
                    rightFoot.transform.localScale = scale;

                    objs = new GameObject[] { gearObject, rightFoot };
                    gear.AddObject(rightFoot);

                    break;

                // Under bone attachment, types other than head, helmet, armor and feet yield no
                // objects, so the loop below does nothing for them.
                default:
                    objs = new GameObject[0];
                    break;
            }
        }

        for(int x = 0; x < objs.Length; x++)
        {
            objs[x].transform.localPosition = Vector3.zero;

            // Offscreen skin updates and layer changes apply only to the local player's own
            // character; other characters' gear keeps the prefab's layers.
            if(Player.localPlayer == m_player)
            {
            var skinneds = objs[x].GetComponentsInChildren<SkinnedMeshRenderer>();
                for (int y = 0; y < skinneds.Length; y++)
                {
                skinneds[y].updateWhenOffscreen = true;
            }

            if (prefab.GearT == Gear.GearType.ARMOR || prefab.GearT == Gear.GearType.TORSO)
            {
                objs[x].SetLayerRecursively(25, 22);

            }

            else if (prefab.GearT == Gear.GearType.HELMET || prefab.GearT == Gear.GearType.HEAD)
            {
                objs[x].SetLayerRecursively(26, 22);

            }
            else
            {
                objs[x].SetLayerRecursively(13, 22);
            }
        }
        }
        

        // A newly added piece starts hidden if its flag matches armor or a helmet that is already
        // worn.
        if ((gear.HideIfArmor && m_gearObjects.ContainsKey(Gear.GearType.ARMOR)) || (gear.HideIfHelmet && m_gearObjects.ContainsKey(Gear.GearType.HELMET)))
            gear.SetObjectsActive(false);

        if (m_gearObjects.ContainsKey(prefab.GearT))
        {
            m_gearObjects[prefab.GearT] = gear;
        }
        else
        {
            m_gearObjects.Add(prefab.GearT, gear);
        }

        return gear;
    }

    //Pairs of values. First element is the gear index, second is the material index
    public void AttachGear(int[] gearIndicies)
    {
        // Example: {3, 1, -1, -1, 7, -1} attaches gear 3 with material 1, skips the second pair,
        // and attaches gear 7 with its default material. A trailing unpaired value is ignored, and
        // no material is set when AttachGear returns null.
        for(int i = 0; i < gearIndicies.Length; i += 2)
        {
            if (i >= gearIndicies.Length - 1)
                break;

            if(gearIndicies[i] >= 0)
            {
                var g = AttachGear(GearDatabase.Instance.GetDataEntry(gearIndicies[i]).m_gear);

                if (gearIndicies[i+1] >= 0 && g != null)
                {
                    g.SetSharedMaterial(GearDatabase.Instance.GetMaterial(gearIndicies[i+1]), gearIndicies[i+1]);
                }
            }
        }
        UpdateAttachedGear();
    }

    public void RandomizeGear(int seed = 0)
    {
        // Clearing first matters because AttachGear ignores types already equipped. A nonzero seed
        // reseeds Unity's global generator so the same seed repeats the same picks, while 0 keeps
        // the current random state.
        RemoveAllGear();

        if(seed != 0)
        {
            UnityEngine.Random.InitState(seed);
        }

        // Each roll needs that type's list to be non-empty. Only head, torso, legs and feet are
        // rolled, so armor and helmet stay off.
        List<GearDataEntry> gearList = GearDatabase.Instance.GetGearList(Gear.GearType.HEAD);
        AttachGear(gearList[UnityEngine.Random.Range(0, gearList.Count)].m_gear);
        gearList = GearDatabase.Instance.GetGearList(Gear.GearType.TORSO);
        AttachGear(gearList[UnityEngine.Random.Range(0, gearList.Count)].m_gear);
        gearList = GearDatabase.Instance.GetGearList(Gear.GearType.LEGS);
        AttachGear(gearList[UnityEngine.Random.Range(0, gearList.Count)].m_gear);
        gearList = GearDatabase.Instance.GetGearList(Gear.GearType.FEET);
        AttachGear(gearList[UnityEngine.Random.Range(0, gearList.Count)].m_gear);
    }

    public void RemoveAllGear()
    {
        // Casting loop indices to GearType relies on the enum values running from 0 to count minus
        // 1, as the six values in Gear do.
        string[] names = System.Enum.GetNames(typeof(Gear.GearType));

        for (int i = 0; i < names.Length; i++)
        {
            RemoveGear((Gear.GearType)i);
        }
    }

    public void RemoveGear(Gear.GearType gearType)
    {
        if (!m_gearObjects.ContainsKey(gearType))
        {
            return;
        }

        m_gearObjects[gearType].Remove();
        m_gearObjects.Remove(gearType);

        // After armor or a helmet comes off, each remaining piece is shown again unless the other
        // cover still hides it.
        if(gearType == Gear.GearType.ARMOR || gearType == Gear.GearType.HELMET)
        {
            var pair = m_gearObjects;
            foreach (var p in pair)
            {
                if ((p.Value.HideIfArmor && pair.ContainsKey(Gear.GearType.ARMOR)) || (p.Value.HideIfHelmet && pair.ContainsKey(Gear.GearType.HELMET)))
                    continue;
                    p.Value.SetObjectsActive(true);
            }
        }
    }

    public void SetMaterialOnGear(Gear.GearType gearType, int colorIndex)
    {
        Gear gear = GetGearInstance(gearType);
        if (gear == null)
        {
            return;
        }

        Material mat = GearDatabase.Instance.GetMaterial(colorIndex);
        gear.SetSharedMaterial(mat, colorIndex);
    }

    public Gear GetGearInstance(Gear.GearType gearType)
    {
        if (!m_gearObjects.ContainsKey(gearType))
        {
            return null;
        }

        return m_gearObjects[gearType];
    }

    public int GetGearIndex(Gear.GearType gearType)
    {
        if (!m_gearObjects.ContainsKey(gearType))
        {
            return -1;
        }

        return m_gearObjects[gearType].Index;
    }

    public int GetGearColorIndex(Gear.GearType gearType)
    {
        if(!m_gearObjects.ContainsKey(gearType))
        {
            return -1;
        }

        return m_gearObjects[gearType].ColorIndex;
    }

    public int[] GetAllGearIndices()
    {
        // Writes two slots per GearType in enum order, gear index then color index, with -1 for
        // empty; the six types give twelve ints.
        int[] indices = new int[System.Enum.GetNames(typeof(Gear.GearType)).Length * 2];

        int index = 0;
        for(int i = 0; i < indices.Length; i += 2)
        {
            indices[i] = GetGearIndex((Gear.GearType)index);
            indices[i+1] = GetGearColorIndex((Gear.GearType)index);
            index++;
        }

        return indices;
    }

    public bool IsSetBonusActive(Gear.SetBonus setType, int requiredItems)
    {
        int setCount = 0;

        foreach(var gear in m_gearObjects.Values)
        {
            if(gear.SetType == setType)
            {
                setCount++;
            }
        }

        return setCount >= requiredItems;
    }

}
