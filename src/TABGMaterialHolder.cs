/*
 * Keeps a serialized common-rarity material reference on a scene object.
 */
using UnityEngine;

public class TABGMaterialHolder : MonoBehaviour
{
    [SerializeField]
    private Material m_CommonRarityMaterial;
}
