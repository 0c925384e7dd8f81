/*
 * Gathers a weapon's sibling components in Awake and routes an attack to its gun, its melee
 * component or both. Attack passes SetNetworkShoot and the direction wrapper through to the gun or
 * melee call, and uses RemoteStopShooting to end a shot in fire mode 0.
 */
using UnityEngine;
using System;
using Landfall.Network;

public class Weapon : MonoBehaviour {
    [HideInInspector]
    public bool isADS;
    public Gun gun;
    public WeaponAltFire altFire;
    MeleeWeapon meleeWeapon;
    [HideInInspector] public Pickup pickup;
    [HideInInspector]
    public HoldableObject holdable;


    [HideInInspector]
    public Rigidbody rig;
    public float ADSFOV = 60;

    private void Awake()
    {

        rig = GetComponent<Rigidbody>();
        altFire = GetComponent<WeaponAltFire>();
        gun = GetComponent<Gun>();
        meleeWeapon = GetComponent<MeleeWeapon>();
        pickup = GetComponent<Pickup>();
        holdable = GetComponent<HoldableObject>();
        // The true argument finds the railing even when it is inactive; it is then switched off.
        var railing = GetComponentInChildren<Railing>(true);

        if (railing)
        {
            railing.gameObject.SetActive(false);
        }
    }

    public void Attack(Transform actor, bool ADS, bool autoInput, Action RemoteStopShooting = null,
        Action<ShootWrapper> SetNetworkShoot = null, ShootDirectionWrapper directionWrapper = null, bool isFirstShot = false)
    {
        if (gun)
        {
            // A held (auto) input fires only when the fire mode is above 1 or the gun allows
            // hold-to-fire; a fresh press always fires.
            if (gun.currentFireMode > 1 || !autoInput || gun.alwaysAllowHoldToFireGun)
            {
                gun.Shoot(actor, ADS, SetNetworkShoot, false, directionWrapper: directionWrapper, isFirstShot: isFirstShot);
                
                // In fire mode 0 the remote-stop callback runs right after the shot, if one was
                // given.
                if(gun.currentFireMode == 0)
                {
                    RemoteStopShooting?.Invoke();
                }
            }
        }
        // Melee swings only on a fresh press; the second argument tells it whether a remote-stop
        // callback was supplied.
        if (!autoInput && meleeWeapon)
        {
            meleeWeapon.Attack(SetNetworkShoot, RemoteStopShooting != null, true);
        }

    }
}
