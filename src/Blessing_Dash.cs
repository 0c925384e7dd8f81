/*
 * Gives the player a dash on the move-ability button. The local player spends the blessing's
 * cooldown, then a coroutine pushes each of the player's rigidbodies along a direction for the
 * length of a force curve. The local dash also shakes the screen and sends a sync call. Remote
 * copies bind DoDash to the sync watcher's bool action instead of reading input.
 */
using System.Collections;
using System.Collections.Generic;
using Landfall.Network;
using UnityEngine;

public class Blessing_Dash : MonoBehaviour
{
    public AnimationCurve curve;
    public float dashForce = 1;
    public float drag = 1;
    RigidbodyHolder rigHold;
    InputHandler input;

    Curse curse;
    BlessingCooldownHandler cdhandler;
    Player player;

    ProjectileSyncWatcher sync;
    ParticleSystem part;

    public UnityEngine.Events.UnityEvent eventToCall;

    OneShotSFX sfx;

    void Start()
    {
        player = GetComponentInParent<Player>();
        input = transform.root.GetComponent<InputHandler>();

        rigHold = input.GetComponent<RigidbodyHolder>();

        curse = GetComponent<Curse>();
        cdhandler = transform.root.GetComponentInChildren<BlessingCooldownHandler>();
        cdhandler.AddBlessing(curse);
        sync = GetComponent<ProjectileSyncWatcher>();
        sfx = GetComponentInChildren<OneShotSFX>();
        part = GetComponentInChildren<ParticleSystem>();

        if (player != Player.localPlayer)
        {
            sync.DoStuffWithBoolAction += DoDash;
        }
    }

    private void OnDisable()
    {

    }

    void Update()
    {
        if (player != Player.localPlayer)
        {
            return;
        }
        if (input.tappedMoveAbility)
        {
            TryDoDash();
        }
    }

    public void TryDoDash()
    {
        if (cdhandler.TryDoBlessing(curse, "Dash", 0.05f))
        {
            DoDash();
        }
    }

    public void DoDash(bool lol = true)
    {
        StartCoroutine(IDoDash());

        if (player == Player.localPlayer)
        {
            GetComponent<AddScreenShake>().DoShake();

            GetComponent<ProjectileSyncWatcher>().CallDoStuffWithBool(true);
        }
    }

    IEnumerator IDoDash()
    {
        part.transform.position = player.m_torso.transform.position;
        Vector3 dir = input.inputMovementDirection;

        // With no movement input, the dash follows the facing direction. Height is dropped and the
        // result normalized, so only horizontal speed is added.
        if (dir == Vector3.zero)
        {
            dir = input.GetComponent<Player>().xRot.transform.forward;
        }
        dir.y = 0;

        dir = dir.normalized;

        part.transform.rotation = Quaternion.LookRotation(dir);

        part.Play();
        eventToCall.Invoke();
        sfx.Play(part.transform.position, 0.25f, 1.5f);

        float effectTime = 0f;

        // Runs once per physics step until the curve's last key time, so the curve needs at least
        // one key. Example: a curve ending at 0.3 s with a 0.02 s step gives 15 pushes.
        while (effectTime < curve.keys[curve.length - 1].time)
        {
            yield return new WaitForFixedUpdate();
            effectTime += Time.fixedDeltaTime;


            // The rig list is copied on each step, so the push covers whatever bodies exist at
            // that moment.
            Rigidbody[] rigs = rigHold.AllRigs.ToArray();
            for (int i = 0; i < rigs.Length; i++)
            {
                rigs[i].AddForce(dir * dashForce * curve.Evaluate(effectTime), ForceMode.Acceleration);
                // Velocity is scaled by drag on each step: 1 leaves it unchanged, and 0.9 removes
                // a tenth per step.
                rigs[i].velocity *= drag;
            }
        }
    }
}
