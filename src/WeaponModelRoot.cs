/*
 * Collects the MeshFilters found under this object at Awake.
 */
using UnityEngine;


public class WeaponModelRoot : MonoBehaviour {

    public MeshFilter[] meshFilters;

    void Awake()
    {
        meshFilters = GetComponentsInChildren<MeshFilter>();
    }
}
