/*
 * Runs a timed charge-up on the player's held gun. StartCharging arms the state, and LateUpdate
 * picks a gun (right hand first, then left), blocks shooting for chargeUpTime, plays the charge
 * particles and counts time until FinishCharge. Offline, the finish fires DoEvent directly. In a
 * network match, only the local player's copy sends sync ID 1 and marks itself charged. Shoot
 * clears the charged flag and briefly holds the gun back.
 */
using UnityEngine;
using UnityEngine.Events;
using Landfall.Network;

public class Blessing_WeaponChargeUp : MonoBehaviour
{
    bool isCharging, isCharged;
    float chargeAmount;

    public float chargeUpTime;

    Gun currentWeapon;

    public UnityEvent doneEvent;

    public int syncID = 1;

    WeaponHandler wh;
    Player p;
    ProjectileSyncWatcher syncer;
    
    public ParticleSystem[] chargeParts;
    public ParticleSystem[] doneParts;

    public GameObject particleParent;
    Transform partTarget;

    public Blessing_AddObjectToBullet toBullet;
    public Blessing_AddObjectToBulletHit toBulletHit;
    public PlayerShootAction shootAction;
    
    /// <summary>
    /// Set when a charge starts on a found gun, so stopChargeEvent fires only once when no gun can
    /// be found afterwards.
    /// </summary>
    bool wasCharing;
    public UnityEvent startChargeEvent;
    public UnityEvent stopChargeEvent;

    /// <summary>
    /// Hand that the charge was bound to; it is copied into toBullet, toBulletHit and shootAction
    /// whenever a gun is picked.
    /// </summary>
    LeftRight leftRightAllowed;

    // Start is called before the first frame update
    void Start()
    {
        wh = GetComponentInParent<WeaponHandler>();
        p = GetComponentInParent<Player>();

        syncer = GetComponent<ProjectileSyncWatcher>();
    }

    public void StartCharging()
    {
        isCharging = true;
        isCharged = false;
        chargeAmount = 0;
        // Clearing currentWeapon makes the next LateUpdate pick the gun again and restart the
        // charge effects.
        currentWeapon = null;
    }

    private void FinishCharge()
    {
        if (PhotonServerConnector.IsNetworkMatch)
        {
            if (p == Player.localPlayer)
            {
                // Only the local player's copy sends the sync and resets its own state here;
                // doneEvent and the done particles are not triggered in this branch.
                syncer.CallDoStuffWithInt(1, everyone: false, includeSelf: true);
                isCharged = true;
                isCharging = false;
                chargeAmount = 0;
            }
        }
        else
        {
            DoEvent();
        }
    }

    public void DoEvent()
    {
        doneEvent.Invoke();
        isCharged = true;
        isCharging = false;
        chargeAmount = 0;

        for(int i=0; i<doneParts.Length; i++)
        {
            doneParts[i].Play();
        }
    }

    /// <summary>
    /// Stops the done particles and, if a charged shot was ready, delays the next shot by 0.3
    /// seconds. isCharged is cleared either way, so LateUpdate returns early until charging
    /// restarts.
    /// </summary>
    public void Shoot()
    {
        for (int i = 0; i < doneParts.Length; i++)
        {
            doneParts[i].Stop();
        }

        if(currentWeapon && isCharged)
        {
            currentWeapon.DontShootFor(0.3f);
        }

        isCharged = false;
        
        
    }

    private void LateUpdate()
    {
        if(!isCharging && !isCharged)
        {
            return;
        }

        // No gun is cached yet, or it was destroyed: stop all effects, then try the right-hand
        // weapon before the left.
        if (!currentWeapon)
        {
            for (int i = 0; i < doneParts.Length; i++)
            {
                doneParts[i].Stop();
            }

            for (int i = 0; i < chargeParts.Length; i++)
            {
                chargeParts[i].Stop();
            }

            if (wh.rightWeapon)
            {
                currentWeapon = wh.rightWeapon.GetComponent<Gun>();
                leftRightAllowed = LeftRight.Right;
            }
            // A right weapon without a Gun component still falls through to the left hand.
            if (!currentWeapon && wh.leftWeapon)
            {
                currentWeapon = wh.leftWeapon.GetComponent<Gun>();
                leftRightAllowed = LeftRight.Left;
            }
            if(currentWeapon)
            {
                if (toBullet)
                {
                    toBullet.leftRightAllowed = leftRightAllowed;
                }

                if (toBulletHit)
                {
                    toBulletHit.leftRightAllowed = leftRightAllowed;
                }

                if (shootAction)
                {
                    shootAction.leftRightAllowed = leftRightAllowed;
                }


                // particleParent follows this shoot position every frame below.
                partTarget = currentWeapon.GetComponentInChildren<ShootPosition>().transform;

                // A fresh charge restarts the timer and blocks firing for chargeUpTime; an already
                // charged state that picked a new gun just replays the done particles.
                if (!isCharged)
                {
                    chargeAmount = 0;
                    for (int i = 0; i < chargeParts.Length; i++)
                    {
                        chargeParts[i].Play();
                    }

                    startChargeEvent.Invoke();
                    wasCharing = true;
                    currentWeapon.DontShootFor(chargeUpTime);

                }
                else
                {
                    for (int i = 0; i < doneParts.Length; i++)
                    {
                        doneParts[i].Play();
                    }
                }
            }
            else
            {
                if (wasCharing)
                {
                    stopChargeEvent.Invoke();
                }
                wasCharing = false;
                return;

            }
        }

        if (partTarget)
        {
            particleParent.transform.position = partTarget.position;
            particleParent.transform.rotation = partTarget.rotation;
        }
        

        if (!isCharging)
        {
            return;
        }

        chargeAmount += Time.deltaTime;

        // Example: with chargeUpTime 2 at 60 fps, this passes on about the 121st frame, since 120
        // frames only reach 2.
        if(chargeAmount > chargeUpTime)
        {
            FinishCharge();
        }
        
    }
}
