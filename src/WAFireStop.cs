/*
 * Holds a weapon part where it stopped after a shot, by default only when the gun has no bullets
 * left. Once reloaded, it eases the part back to its rest position. It publishes targetPos, which
 * a sibling WAOBJ uses as its spring target; a zero value means no override. Start registers
 * ReloadAction with the parent Gun, so reloaded only turns true after a reload during a sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WAFireStop : MonoBehaviour
{
    public float holdTime = 0;
    public float releaseTime;

    /// <summary>
    /// When true, Shoot does nothing while gun.bullets is above zero.
    /// </summary>
    public bool onlyOnWhenOfBullets = true;
    public bool releaseWaitForReload = true;

    [HideInInspector] public Vector3 targetPos;
    Vector3 defaultPos;

    bool isPlaying;
    bool reloaded;
    bool isHeld;
    Gun gun;

    private bool RemoveSelfIfPickup()
    {
        HoldableObject holdable = GetComponentInParent<HoldableObject>();
        if (Player.localPlayer && !holdable.isHeld)
        {
            DestroyImmediate(this);
            return true;
        }
        return false;
    }

    void Start ()
    {
        if (RemoveSelfIfPickup()) return;

        // The rest position comes from the sibling WAOBJ's local position at the time this Start
        // runs.
        defaultPos = transform.parent.GetComponentInChildren<WAOBJ>().transform.localPosition;

        gun = GetComponentInParent<Gun>();
        gun.AddReloadAction(ReloadAction);

        HoldableObject h = transform.GetComponentInParent<HoldableObject>();
        if (h && h.isHeld) isHeld = true;
    }

    void ReloadAction()
    {
        reloaded = true;
    }

    public void Shoot()
    {
        if (isPlaying)
        {
            Debug.LogError("You are shooting faster than the animation can play. Animation skipped. Please decrease the fire rate or the length of this nodes animation.");
            return;
        }
        if (onlyOnWhenOfBullets && gun.bullets > 0)
        {
            return;
        }

        StartCoroutine(PlayShootSequence());
    }

    IEnumerator PlayShootSequence()
    {
        reloaded = false;
        isPlaying = true;
        float t = 0;
        while (t < holdTime)
        {
            // Aiming at the current position freezes the part wherever the spring has it.
            targetPos = transform.localPosition;
            t += Time.deltaTime;
            yield return null;
        }
        
        // isHeld is set only in Start, so a part that was not held then never waits for reload
        // here.
        while (releaseWaitForReload && !reloaded && isHeld)
        {
            targetPos = transform.localPosition;
            yield return null;
        }

        t = 0;
        while (t < releaseTime)
        {
            // The lerp restarts from the moving current position each frame, so the approach eases
            // in rather than being linear.
            targetPos = Vector3.Lerp(transform.localPosition, defaultPos, t / releaseTime);
            t += Time.deltaTime;
            yield return null;
        }

        // Zero hands the target back to WAOBJ's default position.
        targetPos = Vector3.zero;
        isPlaying = false;
        reloaded = false;
    }
}
