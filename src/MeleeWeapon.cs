/*
 * Drives a physics-based melee swing and applies its hits. Attack is gated by a cooldown timer
 * that Update advances, and it starts the Swing coroutine. Swing pushes the weapon's Rigidbody
 * along the camera forward (or world up), with strength shaped by animationCurve. Once the curve
 * has gone positive, OnCollisionEnter turns contacts into damage, hit effects, sound, screen shake
 * and knockback. hitRoots limits damage to one hit per target root per swing, and hasPlayedWallHit
 * limits world-hit feedback to one per Attack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Landfall.Network;
using UnityEngine.Events;

public class MeleeWeapon : TABGWeapon
{
    [Header("Swing")]
    public AttackDirection attackDirection;

    public float swingTime = 0.5f;
    public float cd = 1f;
    private Vector3 dir;

    public AnimationCurve animationCurve;
    public float force;

    private Rigidbody rig;
    private Rigidbody rigHip;
    private Rigidbody rigTorso;
    /// <summary>
    /// Seconds since the last accepted Attack; Update grows it without limit.
    /// </summary>
    private float counter;

    public UnityEvent swingEvent;

    private Transform forcePoint;
    public float forceToAllRigs;
    public float forceOnBodyOverTime;

    [Header("HitCollision")]
    public float damageOnHit = 25f;
    public float screenshakeMultiplier = 1f;
    public float forceOnHit;

    public enum AttackDirection
    {
        Forward,
        Up
    }

    private bool isSwinging;

    private bool isSwingingForward;

    private WobbleShake shake;
    /// <summary>
    /// Set by the first Attack call flagged remote and never cleared here. A remote weapon skips
    /// all collision handling and the Gains lift.
    /// </summary>
    private bool isRemote;
    public GameObject playerHitEffect;
    public bool gainsBro;

    private MeleeSFX meleeSFX;

    private HoldableObject holdable;

    private bool hasPlayedWallHit;

    private List<Rigidbody> m_rigidbodies;

    private MeleeWeaponEffect[] effects;

    /// <summary>
    /// Roots already damaged in the current swing; cleared when Swing starts.
    /// </summary>
    private List<Transform> hitRoots = new List<Transform>();
    /// <summary>
    /// When set, contacts with the local (or spectated) player are not skipped.
    /// </summary>
    [HideInInspector]
    public bool allowHiLocalPlayer;
    void Start()
    {
        // Both body-force settings are zeroed on start, overriding inspector values, so their
        // branches in Swing stay off unless other code sets them later.
        forceOnBodyOverTime = 0;
        this.forceToAllRigs = 0;
        this.effects = GetComponents<MeleeWeaponEffect>();
        this.meleeSFX = GetComponent<MeleeSFX>();
        this.holdable = GetComponent<HoldableObject>();
        this.rig = GetComponent<Rigidbody>();

        if (this.holdable != null && this.holdable.holder)
        {
            this.rigHip = this.holdable.holder.GetComponentInChildren<Torso>().GetComponent<Rigidbody>();
            this.rigTorso = this.holdable.holder.GetComponentInChildren<Hip>().GetComponent<Rigidbody>();
        }
        ForcePosition componentInChildren = GetComponentInChildren<ForcePosition>();
        if (componentInChildren)
        {
            forcePoint = componentInChildren.transform;
        }
        if (this.holdable != null)
        {
            if (this.holdable.holder != null)
            {
                // m_rigidbodies is filled only when a holder exists, which matches the holder
                // check that guards its use in Swing.
                m_rigidbodies = this.holdable.holder.GetComponent<RigidbodyHolder>().AllRigs;
            }
        }
        // Starting the counter at cd - 0.5 makes the first attack available 0.5 seconds after
        // Start; with cd = 1 the counter begins at 0.5.
        counter = cd - 0.5f;
    }

    void Update()
    {
        counter += Time.deltaTime;
    }
    /// <summary>
    /// Starts a silent swing with no cooldown check. It resets neither the counter nor the wall-hit
    /// flag.
    /// </summary>
    public void JustSwing()
    {
        this.StartCoroutine(this.Swing(false));
    }

    public void Attack(System.Action<ShootWrapper> networkShoot = null, bool remote = false, bool playsound = true)
    {
        if (counter < cd)
        {
            return;
        }
        // An accepted attack resets the cooldown and the once-per-attack wall-hit flag before the
        // swing starts.
        hasPlayedWallHit = false;
        counter = 0;
        this.StartCoroutine(this.Swing(playsound));
        // The first call with remote set marks the weapon remote and returns before reporting the
        // shot. Once isRemote is set this branch is skipped, so later calls report through
        // networkShoot whenever it is given.
        if (isRemote == false)
        {
            if (remote)
            {
                isRemote = true;
                return;
            }
        }
        if (networkShoot != null)
        {
            networkShoot(new ShootWrapper(true, WeaponType.Melee, null));
        }

    }

    private IEnumerator Swing(bool playsound = true)
    {
        // Clearing hitRoots lets each target be hit once more by the new swing.
        hitRoots.Clear();
        // Screen shake goes to the local player, or to the spectated player when there is no local
        // player.
        shake = (!Player.localPlayer ? Player.spectatingPlayer : Player.localPlayer).GetComponentInChildren<WobbleShake>();

        if (attackDirection == AttackDirection.Forward)
        {
            if (this.holdable && this.holdable.holder)
            {
                // The true argument lets GetComponentInChildren find an inactive PlayerCamera as
                // well.
                this.dir = this.holdable.holder.GetComponentInChildren<PlayerCamera>(true).transform.forward;
            }
            else
            {
                this.dir = this.transform.root.GetComponentInChildren<PlayerCamera>(true).transform.forward;
            }
        }
        if (attackDirection == AttackDirection.Up)
        {
            this.dir = Vector3.up;
        }
        // Only a non-remote weapon adds a lift to the local player's Gains.
        if (gainsBro && !isRemote)
        {
            Player.localPlayer.transform.root.GetComponent<Gains>().AddLift();
        }
        isSwinging = true;
        if (playsound)
        {
            this.meleeSFX.PlaySwingSound();
        }
        if (this.holdable && this.holdable.holder && this.forceToAllRigs != 0)
        {

            // VelocityChange gives every holder rigidbody the same velocity change regardless of
            // its mass.
            for (int i = 0; i < m_rigidbodies.Count; i++)
            {

                this.m_rigidbodies[i].AddForce(this.dir * forceToAllRigs, ForceMode.VelocityChange);
            }
        }
        this.swingEvent.Invoke();
        float t = 0;
        // t runs from 0 to 1 over about swingTime seconds; for example, swingTime 0.5 at 60 fps
        // adds about 0.033 per frame, roughly 30 frames. dir is re-read each frame so the push
        // follows the camera.
        while (t < 1.0)
        {
            if (attackDirection == AttackDirection.Forward)
            {
                if (this.holdable && this.holdable.holder)
                {
                    this.dir = this.holdable.holder.GetComponentInChildren<PlayerCamera>(true).transform.forward;
                }
                else
                {
                    this.dir = this.transform.root.GetComponentInChildren<PlayerCamera>(true).transform.forward;
                }
            }
            if (attackDirection == AttackDirection.Up)
            {
                this.dir = Vector3.up;
            }
            t += Time.deltaTime / this.swingTime;
            // isSwingingForward becomes true on the first frame the curve is positive and stays
            // true until the loop ends, even if the curve drops back to zero.
            if (animationCurve.Evaluate(t) > 0)
            {
                isSwingingForward = true;
            }
            if (forcePoint)
            {
                // Multiplying by deltaTime * 60 keeps the total push independent of frame rate: at
                // 60 fps the factor is 1, and at 30 fps each frame gets twice the force.
                this.rig.AddForceAtPosition(this.dir * this.force * this.animationCurve.Evaluate(t) * Time.deltaTime * 60f, forcePoint.position, ForceMode.Acceleration);
            }
            else
            {
                this.rig.AddForce(this.dir * this.force * this.animationCurve.Evaluate(t) * Time.deltaTime * 60f, ForceMode.Acceleration);
            }

            if (forceOnBodyOverTime != 0)
            {
                this.rigHip.AddForce(this.dir * this.force * forceOnBodyOverTime * this.animationCurve.Evaluate(t) * Time.deltaTime * 60f, ForceMode.Acceleration);

                this.rigTorso.AddForce(this.dir * this.force * forceOnBodyOverTime * this.animationCurve.Evaluate(t) * Time.deltaTime * 60f, ForceMode.Acceleration);
            }

            yield return null;
        }
        isSwinging = false;
        isSwingingForward = false;
        yield break;
    }

    private void OnCollisionEnter(Collision collision)
    {

        // Contacts are ignored in these cases: for remote weapons, within the weapon's own
        // hierarchy, with its holder, with the local or spectated player unless allowed, outside
        // the forward part of the swing, and below a relative speed of 5.
        if (isRemote)
        {
            return;
        }
        if (collision.transform.root == this.transform.root)
        {
            return;
        }
        if (this.holdable && this.holdable.holder && collision.transform.root == this.holdable.holder.transform.root)
        {
            return;
        }
        var local = (!Player.localPlayer ? Player.spectatingPlayer : Player.localPlayer);

        if (local && !allowHiLocalPlayer && collision.transform.root == local.transform)
        {
            return;
        }
        if (!this.isSwingingForward)
        {
            return;
        }
        if (collision.relativeVelocity.magnitude < 5f)
        {
            return;
        }
        // Every contact reaching this line has a speed of at least 5, so speed * 2 is at least 10
        // and the clamp makes multiplier 1.
        float multiplier = Mathf.Clamp(collision.relativeVelocity.magnitude * 2, 0f, 1f);
        Damagable damagable = collision.transform.GetComponentInParent<Damagable>();
        // The first non-damageable contact of an attack gives a half-strength shake and a surface
        // sound chosen from the collider's tag. Later world contacts in the same attack do
        // nothing.
        if (damagable == null && !hasPlayedWallHit)
        {
            hasPlayedWallHit = true;
            if (shake)
            {
                shake.AddShakeWorld(collision.relativeVelocity.normalized * multiplier * this.screenshakeMultiplier * -1 * 0.5f, 0.8f, collision.contacts[0].point, 1f);
            }
            meleeSFX.PlayHitWallSound(TagToGroundID.GetGroundID(collision.collider.tag));
            return;
        }
        else if (damagable == null)
        {
            return;
        }

        // A target root already in hitRoots is not damaged again in this swing.
        if (hitRoots.Contains(damagable.transform.root))
        {
            return;
        }
        if (damagable != null)
        {
            // playerHitEffect is spawned only when the target's root has an AnimationHandler, and
            // it faces out along the contact normal.
            if (damagable.transform.root.GetComponent<AnimationHandler>())
            {
                Instantiate(playerHitEffect, collision.contacts[0].point, Quaternion.LookRotation(collision.contacts[0].normal));

            }
            hitRoots.Add(damagable.transform.root);

            for (int i = 0; i < effects.Length; i++)
            {
                effects[i].HitDamagable(damagable, collision);
            }
            // Damage points along the local player's camera forward with length damageOnHit *
            // multiplier, applied at the first contact point.
            damagable.TakeDamage(this.damageOnHit * multiplier * Player.localPlayer.m_playerCamera.transform.forward, collision.contacts[0].point, true);
            Player.localPlayer.m_player2dSFX.PlayHit(collision.contacts[0].point, damageOnHit * multiplier, damagable.multiplier, damagable);
        }
        if (shake)
        {
            shake.AddShakeWorld(collision.relativeVelocity.normalized * multiplier * this.screenshakeMultiplier * -1, 0.8f, collision.contacts[0].point, 1f);
        }
        // isRemote is always false here because remote weapons returned at the top, so the extra
        // hit-marker sound plays on every damaging hit.
        meleeSFX.PlayHitSound(!isRemote);

        Rigidbody otherRig = collision.rigidbody;
        if (otherRig)
        {

            // Knockback scales with the hit body. massModifier is mass / 20 clamped to 0..1 (mass
            // 10 gives 0.5, mass 40 gives 1). dragModifier is 0.2 * drag clamped to 0.2..1 (drag 0
            // gives 0.2, drag 3 gives 0.6).
            float massModifier = 1;
            massModifier = Mathf.Clamp(otherRig.mass / 20, 0f, 1f);

            float dragModifier = 1;
            dragModifier = Mathf.Clamp(0.2f * otherRig.drag, 0.2f, 1);

            // The struck rigidbody gets a quarter of the force that the target's Torso rigidbody
            // gets below, both along the local player's camera forward.
            otherRig.AddForce(multiplier * Player.localPlayer.m_playerCamera.transform.forward * dragModifier * 0.25f * massModifier * forceOnHit, ForceMode.Force);

            Torso torso = otherRig.transform.root.GetComponentInChildren<Torso>();
            if (torso)
            {
                var torsoRig = torso.GetComponent<Rigidbody>();
                massModifier = Mathf.Clamp(torsoRig.mass / 20, 0f, 1f);
                torsoRig.AddForce(multiplier * Player.localPlayer.m_playerCamera.transform.forward * dragModifier * massModifier * forceOnHit, ForceMode.Force);
            }
        }
    }
}
