/*
 * Describes one wearable item and controls its spawned visuals. Serialized settings say how it
 * attaches, which slot it fills and which material slot gets recolored. Runtime lists track any
 * extra objects and every Renderer under them. Awake collects the renderers and keeps the original
 * material for SetDefaultMaterial, and AddObject extends both lists so that recoloring, hiding and
 * Remove cover the added objects too.
 */
using UnityEngine;
using System.Collections.Generic;

public class Gear : MonoBehaviour
{
    public enum EquipType
    {
        BONE,
        SKINNED
    }

    public enum GearType
    {
        HEAD,
        TORSO,
        LEGS,
        FEET,
        ARMOR,
        HELMET
    }

    public enum SetBonus
    {
        NONE,
        TRI_POLOSKI
    }

    [SerializeField] private EquipType m_equip;
    [SerializeField] private GearType m_type;
    [SerializeField] private SetBonus m_setBonus;
    /// <summary>
    /// The slot in each renderer's material array that recoloring replaces, so every renderer needs
    /// more materials than this index.
    /// </summary>
    [SerializeField] private int m_materialIndex;
    [SerializeField] private bool m_hideIfArmor;
    [SerializeField] private bool m_hideIfHelmet;

    /// <summary>
    /// Both start at -1: the character's equipping handler sets the index, and SetSharedMaterial
    /// sets the color.
    /// </summary>
    private int m_index = -1;
    private int m_currentColorIndex = -1;
    private Material m_defaultMaterial;

    private List<GameObject> m_additionalObjects = new List<GameObject>();
    private List<Renderer> m_renderers = new List<Renderer>();

    public EquipType Equip
    {
        get
        {
            return m_equip;
        }
    }

    public GearType GearT
    {
        get
        {
            return m_type;
        }
        set
        {
            m_type = value;
        }
    }

    public SetBonus SetType
    {
        get
        {
            return m_setBonus;
        }
    }

    public int Index
    {
        get
        {
            return m_index;
        }
        set
        {
            m_index = value;
        }
    }

    public int ColorIndex
    {
        get
        {
            return m_currentColorIndex;
        }
    }

    public bool HideIfArmor
    {
        get
        {
            return m_hideIfArmor;
        }
    }

    public bool HideIfHelmet
    {
        get
        {
            return m_hideIfHelmet;
        }
    }

    private void Awake()
    {
        m_renderers.AddRange(GetComponentsInChildren<Renderer>());

        // The default material is read from the first renderer only, so the prefab needs at least
        // one Renderer.
        m_defaultMaterial = m_renderers[0].sharedMaterials[m_materialIndex];
    }

    public void AddObject(GameObject obj)
    {
        m_additionalObjects.Add(obj);
        m_renderers.AddRange(obj.GetComponentsInChildren<Renderer>());
    }

    public void SetDefaultMaterial()
    {
        if (m_defaultMaterial == null)
            return;

        for (int i = 0; i < m_renderers.Count; i++)
        {
            // sharedMaterials returns a copy of the array, so the copy is edited and assigned back
            // for the change to take effect.
            Material[] mats = m_renderers[i].sharedMaterials;
            mats[m_materialIndex] = m_defaultMaterial;
            m_renderers[i].sharedMaterials = mats;
        }

        m_currentColorIndex = -1;
    }

    public void SetSharedMaterial(Material m, int index)
    {
        for (int i = 0; i < m_renderers.Count; i++)
        {
            Material[] mats = m_renderers[i].sharedMaterials;
            mats[m_materialIndex] = m;
            m_renderers[i].sharedMaterials = mats;
        }
        
        m_currentColorIndex = index;
    }

    public void Remove()
    {
        for(int i = 0; i < m_additionalObjects.Count; i++)
        {
            Destroy(m_additionalObjects[i]);
        }

        Destroy(gameObject);
    }

    public void SetObjectsActive(bool active)
    {
        
        for(int i = 0; i < m_additionalObjects.Count; i++)
        {
            m_additionalObjects[i].SetActive(active);
        }
        gameObject.SetActive(active);
    }
}
