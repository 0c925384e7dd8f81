/*
 * Applies a blast to every collider in a sphere around this object. Each rigidbody is pushed once,
 * and its Damagable takes damage that falls off linearly with distance. Ragdolls are knocked down,
 * and hit sounds play for the local player. Flags choose the layers scanned, whether walls block
 * the blast, who is skipped, and whether damage is flat. Explode runs on Start when auto is set,
 * or on call. A NetworkOwner, passed in or found, goes with the damage so the hit is credited to
 * it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Landfall.Network;
using System.Linq;

using UnityEngine;

public class Explosion : MonoBehaviour
{
	public float radius = 5f;
    public float force;
    public float unscalingForce;
    public float damage = 15f;
	public bool auto;
	private PlayerEffect effect;
    public bool ignoreWalls = false;
    public bool needWalls = false;
    public bool flatDamage;
    public bool scale = false;
    public bool checkForOwner;
    public bool deltaTimeForce;
    public bool allForceForward;
    /// <summary>
    /// Seconds a root stays skipped after being hit by this component; 0 disables the hold.
    /// </summary>
    public float ignoreRootFor = 0;
    public float knockDownMultiplier = 1f;

    /// <summary>
    /// When set, rigs is kept between calls, so each rigidbody is handled only by the first Explode
    /// of this component.
    /// </summary>
    public bool onlyAddForceOncePerTarget = false;

    public bool onlyDefaultAndLocalPlayer;
    public bool onlyLocalPlayer;
    private LayerMask mask;

    public bool ignoreHolder;
    public bool ignoreSameRoot;

    HoldableObject holdable;

    public bool onlyTorso = false;

    /// <summary>
    /// Rigidbodies already handled, so a body with many colliders is pushed and damaged once, not
    /// once per collider.
    /// </summary>
    List<Rigidbody> rigs = new List<Rigidbody>();
    List<Transform> hitRoots = new List<Transform>();

    void Awake()
    {
        holdable = GetComponentInParent<HoldableObject>();
    }

    private void Start()
    {
        if (onlyLocalPlayer)
        {
            mask = LayerMask.GetMask(new string[] { "LocalPlayer" });
        }
        else if (onlyDefaultAndLocalPlayer)
		{
            mask = LayerMask.GetMask(new string[] { "Default", "LocalPlayer" });
        }
        else
        {
            // -1 selects every layer.
            mask = -1;
        }

        effect = GetComponent<PlayerEffect>();
		if (auto) {
			Explode ();
		}
	}

    public void AnimationExplode()
    {
        Explode(null);
    }

	public void Explode()
	{
        Explode(null);
    }

	public void Explode(NetworkOwner netOwner) 
	{
        // While a boss fight is active, explosions do nothing.
        if (BossFightHandler.IN_BOSS_FIGHT)
        {
            return;
        }

		var newRadius = radius;

        if (scale)
        {
            // Only the x scale counts; radius 5 at scale 2 reaches 10.
            newRadius *= transform.localScale.x;
        }

        if (checkForOwner)
        {
            var newOwn = GetComponentInParent<NetworkOwner>();
            if (newOwn)
            {
                netOwner = newOwn;
            }
        }

        // With no owner yet, a held object credits the player holding it.
        if (holdable && !netOwner && holdable.m_player)
        {
            netOwner = holdable.m_player.transform.root.GetComponent<NetworkOwner>();
        }
        if(!onlyAddForceOncePerTarget)
        {
            rigs.Clear();
        }
		foreach (Collider collider in Physics.OverlapSphere (transform.position, newRadius, mask))
        {
            if (ignoreSameRoot && collider.transform.root.transform == transform.root)
            {
                continue;
            }
            
            
            if (ignoreHolder)
            {
                // Colliders whose root Player is the one holding this object are skipped.
                var parentHold = GetComponentInParent<HoldableObject>();
                if (parentHold)
                {
                    var hitPlayer = collider.transform.root.GetComponent<Player>();
                    if (parentHold.m_player == hitPlayer && hitPlayer)
                    {
                        continue;
                    }
                }
            }
			Damagable damagable = null;

            damagable = collider.GetComponentInParent<Damagable>();

            // With onlyTorso, only colliders on a Torso rigidbody of a body with PlayerDeath go
            // on.
            if (onlyTorso && !(damagable && damagable.transform.root.GetComponent<PlayerDeath>() && collider.attachedRigidbody && collider.attachedRigidbody.GetComponent<Torso>()))
            {
                continue;
            }

            if (ignoreRootFor != 0)
            {
                if (hitRoots.Contains(collider.transform.root))
                {
                    continue;
                }
                // StartCoroutine runs HoldRoots up to its yield at once, so other colliders of
                // this root in the same pass are skipped too.
                StartCoroutine(HoldRoots(collider.transform.root));
            }

            

            var rig = collider.GetComponentInParent<Rigidbody>();
            var ragdoll = collider.GetComponentInParent<RagdollHandler>();

            if (rig && rig.GetComponent<Grenade>())
            {
                continue;
            }

            

			if (rig) {
				// With a rigidbody, only a Damagable on the rigidbody itself is used, replacing
				// the parent lookup; it may be null.
				damagable = rig.GetComponent<Damagable> ();
                if (rigs.Contains(rig))
                {
                    continue;
                }
                rigs.Add(rig);
			}

            

			// A collider without a rigidbody keeps 0 here, so it gets no force or damage, and any
			// ragdoll falls with strength 0.
			float rayMultiplier = 0;
			var thisDamageValue = damage;

            // needWalls affects only targets hidden from the centre, ignoreWalls affects all, and
            // otherwise only targets in view are hit, judged to the collider's transform position.
            if (needWalls ? !PhysicsFunctions.CanSee(transform.position, collider.transform.position) : (ignoreWalls || PhysicsFunctions.CanSee(transform.position, collider.transform.position)))
            {
                if(rig)
                {
                    
                    // Falloff is measured to the rigidbody's position: radius 5 with the rig 2
                    // away gives 0.6, and at the edge 0.
                    rayMultiplier = (newRadius - Vector3.Distance(transform.position, rig.position)) / newRadius;
                    if (flatDamage)
                    {
                        rayMultiplier = 1;
                    }
                    var newForce = 1f;
                    if (deltaTimeForce)
                    {
                        // deltaTimeForce scales both pushes by frame time, so force 100 at 0.02 s
                        // becomes 2.
                        newForce = Time.deltaTime;
                    }
                    if (allForceForward)
                    {
                        // force is a mass-dependent impulse, and unscalingForce changes velocity
                        // directly regardless of mass.
                        rig.AddForce(force * newForce * transform.forward, ForceMode.Impulse);
                        rig.AddForce(unscalingForce * newForce * transform.forward, ForceMode.VelocityChange);
                    }
                    else
                    {
                        // AddExplosionForce applies its own distance falloff over newRadius and
                        // lifts with an upwards modifier of 1.
                        rig.AddExplosionForce(force * newForce, transform.position, newRadius, 1, ForceMode.Impulse);
                        rig.AddExplosionForce(unscalingForce * newForce, transform.position, newRadius, 1, ForceMode.VelocityChange);
                    }
                    if (damagable)
                    {
                        if (damagable.isMainDamagableOnBody)
                        {
                            if (effect)
                            {
                                AddEffects(collider.transform.root.transform, rayMultiplier);
                            }

                        }
                        // Non-main parts take a fifth and highExplosive parts fifteen times: 0.6
                        // on a non-main high-explosive part becomes 1.8.
                        if (!damagable.isMainDamagableOnBody)
                        {
                            rayMultiplier *= 0.2f;
                        }
                        if (damagable.highExplosive)
                        {
                            rayMultiplier *= 15;
                        }


                        HasControl hasControl = damagable.GetComponentInParent<HasControl>();

                        // Damage lands only on targets with no HasControl, with control, or marked
                        // as dummies.
                        if (!hasControl || hasControl.hasControl || hasControl.isDummy)
                        {
                            if (damage != 0)
                            {
                                // Negative damage heals by its full amount without falloff, and
                                // only through a Torso collider of a PlayerDeath body.
                                if (damage < 0)
                                {
                                    PlayerDeath playerDeathH = damagable.transform.root.GetComponent<PlayerDeath>();
                                    if (playerDeathH && collider.attachedRigidbody && collider.attachedRigidbody.GetComponent<Torso>())
                                    {
                                        playerDeathH.Heal(-damage);
                                    }
                                }
                                else
                                {
                                    // The vector points from the centre to the rig with magnitude
                                    // damage × falloff, e.g. 15 × 0.6 = 9. The hit point is the
                                    // collider's nearest point to the centre, and selfDamage is
                                    // passed as true.
                                    damagable.TakeDamage(thisDamageValue * rayMultiplier * (rig.position - transform.position).normalized, collider.ClosestPoint(transform.position), true, null, netOwner, true);
                                }
                            }
                        }

                        if (damage > 0)
                        {
                            // The hit sound plays when the owner's root is the local player, and
                            // in every offline match.
                            if (netOwner && netOwner.OwnerRoot())
                            {
                                bool isTheLocalPlayer = netOwner.OwnerRoot().transform.root.GetComponent<Player>() == Player.localPlayer;
                                if (isTheLocalPlayer && PhotonServerConnector.IsNetworkMatch)
                                {
                                    Player.localPlayer.m_player2dSFX.PlayHit(damagable.transform.position, thisDamageValue * rayMultiplier, damagable.multiplier, damagable, 0);
                                }
                            }

                            // Hit by explosives offline, always trigger hit sfx
                            if (!PhotonServerConnector.IsNetworkMatch)
                            {
                                Player.localPlayer.m_player2dSFX.PlayHit(damagable.transform.position, thisDamageValue * rayMultiplier, damagable.multiplier, damagable, 0);
                            }
                        }
                    }

                    
                }
                if(ragdoll)
                {
                    // Knockdown is twice the falloff times knockDownMultiplier, so 0.6 with
                    // multiplier 1 gives 1.2.
                    ragdoll.Fall(rayMultiplier * 2 * knockDownMultiplier, false);
                }

			}
		}

	}

	void AddEffects(Transform target, float rangeMultiplier)
	{
		effect.DoEffect (target, rangeMultiplier);
	}

    IEnumerator HoldRoots(Transform rot)
    {
        hitRoots.Add(rot);
        yield return new WaitForSeconds(ignoreRootFor);
        hitRoots.Remove(rot);
    }

}
