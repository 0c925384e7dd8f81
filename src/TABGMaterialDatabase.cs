/*
 * Supplies the material for each curse rarity and a set of per-player materials for the deception
 * mode, loaded lazily from Resources through Instance. Both getters fall back instead of failing.
 * An unknown rarity logs an error and yields the common material. A deception index below zero is
 * clamped to zero, and one past the end logs an error and returns entry 0.
 */
using Sirenix.OdinInspector;
using UnityEngine;

[CreateAssetMenu]
public class TABGMaterialDatabase : SerializedScriptableObject
{
    [SerializeField]
    private Material m_CommonMaterial;
    [SerializeField]
    private Material m_RareMaterial;
    [SerializeField]
    private Material m_EpicMaterial;
    [SerializeField]
    private Material m_LegendaryMaterial;

    [SerializeField]
    private Material[] m_DeceptionPlayerMaterials;

    static TABGMaterialDatabase instance;

    public Material GetRarityMaterial(Curse.Rarity rarity)
    {
        switch (rarity)
        {
            case Curse.Rarity.Common:
                return m_CommonMaterial;
            case Curse.Rarity.Rare:
                return m_RareMaterial;
            case Curse.Rarity.Epic:
                return m_EpicMaterial;
            case Curse.Rarity.Legendary:
                return m_LegendaryMaterial;
            default:
                Debug.LogError("Cant find material for rarity: " + rarity.ToString());
                return m_CommonMaterial;
        }
    }

    public Material GetDeceptionMaterial(int index)
    {
        if(index < 0)
        {
            index = 0;
        }

        if(index >= m_DeceptionPlayerMaterials.Length)
        {
            Debug.LogError("Trying to get deception material out of bounds");
            // An empty array still throws here, because entry 0 does not exist.
            return m_DeceptionPlayerMaterials[0];
        }

        return m_DeceptionPlayerMaterials[index];
    }

    public int GetNumberOfDeceptionMaterials()
    {
        return m_DeceptionPlayerMaterials.Length;
    }

    public static TABGMaterialDatabase Instance
    {
        get
        {
            if (!instance)
            {
                instance = (TABGMaterialDatabase)Resources.Load("TABGMaterialDatabase");
            }
            return instance;
        }
    }
}
