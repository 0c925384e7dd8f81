/*
 * Holds three weapon slot transforms assigned in the inspector and caches this object's Rigidbody
 * in Start, so rig is unset until Start has run.
 */
using UnityEngine;


public class Torso : MonoBehaviour
{
    public Transform weaponSlot01;
    public Transform weaponSlot02;
    public Transform weaponSlot03;

    public Rigidbody rig;

    private void Start()
    {
        rig = GetComponent<Rigidbody>();
    }
}
