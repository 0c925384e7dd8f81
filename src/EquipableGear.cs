/*
 * Holds a damageFactor value for a piece of gear, with no logic of its own.
 */
using UnityEngine;

public class EquipableGear : MonoBehaviour {
    public float damageFactor;
}
