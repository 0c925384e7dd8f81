/*
 * Controls one ring wall pillar. While active, a detached pillar part carries a cube that gains
 * rise speed toward the Raycast's ground height each physics step and moves each frame. Stop plays
 * the closing animations and freezes the pillar after 25 seconds. GoAgain restarts following,
 * raycasting and animations and blocks further stops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RingPillar : MonoBehaviour
{
    public Transform pillar;
    Transform cube;
    public Transform pillarParent;
    bool hasQuit;
    float riseVelocity;
    PhysicsLerp[] forceAnimations;
    /// <summary>
    /// ringwall velocity
    /// </summary>
    float pillarRiseVelocity;
    Raycast rayCast;
    /// <summary>
    /// is closed
    /// </summary>
    bool isClosed;
    public GameObject anims;
    public bool isActive;
    float hasBeenActiveFor;
    Renderer[] renderers;
    /// <summary>
    /// Lookups include inactive children, so components that are switched off are still found.
    /// </summary>
    private void Awake()
    {
        rayCast = pillar.GetComponentInChildren<Raycast>(true);
        forceAnimations = GetComponentsInChildren<PhysicsLerp>(true);
        renderers = pillar.GetComponentsInChildren<Renderer>(true);
    }

    public void SetFree()
    {
        // Reparents the pillar while keeping its world pose and caches its first child as the cube
        // that Update and FixedUpdate move.
        pillar.transform.SetParent(pillarParent, true);
        cube = pillar.GetChild(0);
    }

    // Update is called once per frame
    public void FixedUpdate()
    {
        if (!isActive)
            return;
        // The height error is clamped to ±50 per step and damped by 0.9. A steady error of 50
        // settles the speed at 450, which Update turns into 0.045 units a second.
        riseVelocity += Mathf.Clamp(rayCast.groundHeight - cube.position.y, -50, 50);
        riseVelocity *= 0.9f;
    }

    bool finalRing;
    void Update()
    {
        if (!isActive)
            return;
        hasBeenActiveFor += Time.deltaTime;
        cube.transform.localPosition += Vector3.up * riseVelocity * Time.deltaTime * 0.0001f;

    }

    public void CloseGate()
    {
        StartCoroutine(PlayCloseAnimations());
    }

    IEnumerator PlayCloseAnimations()
    {
        yield return new WaitForSeconds(2);
        float t = 0;
        // Runs sixty seconds of fixed steps after a 2 second wait; anims switches on after 5
        // seconds, and every PhysicsLerp is marked done at the end.
        while (t < 60)
        {
            yield return new WaitForFixedUpdate();
            t += Time.fixedDeltaTime;
            if (t > 5 && !anims.activeSelf)
                anims.SetActive(true);
            for (int i = 0; i < forceAnimations.Length; i++)
            {
                forceAnimations[i].UpdateAnim();
            }
        }
        for (int i = 0; i < forceAnimations.Length; i++)
        {
            forceAnimations[i].done = true;
        }
    }

    public void Stop()
    {
        // Ignored after GoAgain, so the final ring keeps moving.
        if (finalRing)
            return;
        CloseGate();
        isClosed = true;
        hasQuit = true;
        StartCoroutine(DelayStop());
    }
    public void GoAgain()
    {
        finalRing = true;
        pillar.GetComponentInChildren<Raycast>(true).enabled = true;
        pillar.GetComponent<FollowTransform>().enabled = true;
        foreach (CodeAnimationTABG codeAnimationTABG in pillar.GetComponentsInChildren<CodeAnimationTABG>(true))
        {
            codeAnimationTABG.Play();
            Debug.Log("PLAYING IT");
        }

        foreach (Collider c in pillar.GetComponentsInChildren<Collider>(true))
        {
            c.gameObject.layer = 9;
        }

    }

    /// <summary>
    /// At 10 seconds the ring move sound flag is cleared; at 25 the pillar stops following, its
    /// colliders change layer and raycasting ends.
    /// </summary>
    IEnumerator DelayStop()
    {
        yield return new WaitForSeconds(10);
        TheRing.Instance.isPlayingMoveSound = false;

        yield return new WaitForSeconds(15);
        pillar.GetComponent<FollowTransform>().enabled = false;
        foreach (Collider c in pillar.GetComponentsInChildren<Collider>(true))
        {
            c.gameObject.layer = 12;
        }
        pillar.GetComponentInChildren<Raycast>(true).enabled = false;
    }

    public void Disable(bool decicive = true)
    {
        if (decicive)
            isActive = false;
    }

    public void Enable(bool decicive = true)
    {
        // With decicive false the active state never changes; the cube is reshown only if the
        // pillar is already active.
        if (decicive)
        {
            isActive = true;
        }
        else if (!isActive)
            return;

        cube.gameObject.SetActive(true);

    }
}
