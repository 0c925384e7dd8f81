/*
 * Moves a weapon part with a damped spring. Each fixed step pulls velocity toward a target local
 * position, damps it and advances a physics state. Update interpolates between the last two states
 * for smooth display. Gun shoot or burst-start callbacks add force to velocity. A sibling
 * WAFireStop can override the target, and WAStop edits velocity and calls Stop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WAOBJ : MonoBehaviour
{

    public enum ShotType { All, BurstStart }
    public ShotType shotType;

    private Vector3 startPos;
    public Vector3 defaultPos { get { return startPos; } }
    public Vector3 defaultPosWorld { get { return transform.parent.TransformPoint(startPos); } }

    [Header("Shoot")]
    public Vector3 force;
    /// <summary>
    /// Zero means the spring pull is not clamped.
    /// </summary>
    public float springCap;
    public float shootDelay = 0f;

    [Header("Stats")]
    public float spring = 1f;
    public float drag = 0.8f;
    /// <summary>
    /// Velocity is in the parent's local space and is public so WAStop can change it.
    /// </summary>
    [HideInInspector] public Vector3 velocity = Vector3.zero;

    WAFireStop fireNode;

    Vector3 currentState;
    Vector3 previousState;

    private bool RemoveSelfIfPickup()
    {
        HoldableObject h = GetComponentInParent<HoldableObject>();
        if (Player.localPlayer && !h.isHeld)
        {
            DestroyImmediate(this);
            return true;
        }
        return false;
    }

    void Start()
    {
        if (RemoveSelfIfPickup()) return;

        if (shotType == ShotType.All)
        {
            GetComponentInParent<Gun>().AddShootAction(ShootAction);
        }
        if (shotType == ShotType.BurstStart)
        {
            GetComponentInParent<Gun>().AddBurstStartAction(ShootActionBurst);
        }

        fireNode = transform.parent.GetComponentInChildren<WAFireStop>();

        currentState = transform.localPosition;
        previousState = transform.localPosition;

        startPos = transform.localPosition;
    }

    /// <summary>
    /// Both states are reset so the interpolation jumps straight to stopPos; velocity is left as it
    /// is.
    /// </summary>
    public void Stop(Vector3 stopPos)
    {
        currentState = stopPos;
        previousState = stopPos;
    }

    bool isPlayingShots;

    void FixedUpdate()
    {
        previousState = currentState;

        // The difference uses the displayed position written by Update, not currentState.
        Vector3 diff = GetTargetPos() - transform.localPosition;

        if (springCap != 0)
        {
            diff = Vector3.ClampMagnitude(diff, springCap);
        }
        // With spring 1, a fixed step of 0.02 and diff 0.1, this adds 0.4, and a drag of 0.8 then
        // leaves 0.32.
        velocity += diff * spring * 200f * Time.fixedDeltaTime;
        velocity *= drag;
        currentState += (velocity) * Time.fixedDeltaTime;
    }

    void Update()
    {
        // This is the fraction of the current fixed step already elapsed, used to blend the two
        // states.
        float i = (Time.time - Time.fixedTime) / Time.fixedDeltaTime;
        Vector3 pos = Vector3.Lerp(previousState, currentState, i);
        transform.localPosition = pos;
    }

    Vector3 GetTargetPos()
    {
        Vector3 target = Vector3.zero;

        // Vector3.zero is the "no override" value, so an override target exactly at the origin
        // falls back to the default.
        if (fireNode && fireNode.enabled && fireNode.targetPos != Vector3.zero)
        {
            target = fireNode.targetPos;
        }
        else
        {
            target = defaultPos;
        }

        return target;
    }

    public void ShootActionBurst()
    {
        if (shootDelay == 0)
        {
            PlayShoot();
        }
        else
        {
            StartCoroutine(DelayShoot());
        }
    }

    public void ShootAction()
    {
        if (shootDelay == 0)
        {
            PlayShoot();
        }
        else
        {
            StartCoroutine(DelayShoot());
        }
    }

    IEnumerator DelayShoot()
    {
        yield return new WaitForSeconds(shootDelay);
        PlayShoot();
    }

    public void PlayShoot()
    {
        velocity += force;
        // The fire-stop node runs after the kick, so it may freeze the part mid-recoil.
        if (fireNode && fireNode.enabled) fireNode.Shoot();
    }

    public void PlayShootSequence()
    {
        if (isPlayingShots) return;
        StartCoroutine(ShootSequence());
    }

    IEnumerator ShootSequence()
    {
        isPlayingShots = true;
        Gun g = GetComponentInParent<Gun>();
        int shots = 0;
        // Fires ten shots spaced by the gun's rate of fire; isPlayingShots blocks a second
        // sequence until this one ends.
        while (shots < 10)
        {
            ShootAction();
            shots++;
            yield return new WaitForSeconds(g.rateOfFire);
        }
        isPlayingShots = false;
    }
}
