/*
 * Keeps a regenerating shield that is hidden whenever the blessing is on cooldown. Off cooldown,
 * the shield heals 25 HP per second and its health is reported to the cooldown handler. A charge
 * grows while the player is grounded and not sprinting and decays otherwise. The charge drives a
 * rim fade and, once it passes chargeTime, the shield's in animation.
 */
using System.Collections;
using Landfall.Network;
using UnityEngine;

public class Blessing_Fortification : MonoBehaviour
{
    public float chargeTime = 1;

    private Player player;
    private float c = 0;
    private CurveAnimation anim;
    public float threshold = 1;

    private Curse curse;
    private BlessingCooldownHandler cooldownHandler;

    private ProjectileHitSurfaceShield shield;
    private void Start()
    {
        curse = GetComponent<Curse>();
        cooldownHandler = transform.root.GetComponentInChildren<BlessingCooldownHandler>();
        player = GetComponentInParent<Player>();
        anim = GetComponentInChildren<CurveAnimation>();
        shield = GetComponentInChildren<ProjectileHitSurfaceShield>();
        cooldownHandler.AddBlessing(curse);

        StartCoroutine(OffsetShieldPos());
    }

    /// <summary>
    /// The two zero-second waits read the blessing ID only after later frames, by which point Start
    /// has run on other objects created alongside this one. Each ID then shifts the shield 3 units
    /// along local z, so ID 2 moves it by 6.
    /// </summary>
    IEnumerator OffsetShieldPos()
    {
        yield return new WaitForSeconds(0f);
        yield return new WaitForSeconds(0f);
        anim.transform.parent.localPosition = new Vector3(anim.transform.parent.localPosition.x, anim.transform.parent.localPosition.y, anim.transform.parent.localPosition.z + cooldownHandler.GetBlessID(curse) * 3);
    }

    public MeshRenderer rimRend;
    private void Update()
    {
        // Entering cooldown hides the shield and clears its displayed value; the active check
        // keeps this from repeating every frame.
        if (cooldownHandler.IsOnCD(curse))
        {
            if (anim.gameObject.activeSelf)
            {
                anim.gameObject.SetActive(false);
                cooldownHandler.ReleaseCurseValue(curse);
                rimRend.material.SetFloat("_Cutoff", 1f);
            }
            return;
        }

        // Coming off cooldown resets both the shield and the charge.
        if (!anim.gameObject.activeSelf)
        {
            anim.gameObject.SetActive(true);
            shield.Reset();

            c = 0;
            rimRend.material.SetFloat("_Cutoff", 1f);
        }

        shield.AddHP(Time.deltaTime * 25f);

        cooldownHandler.SetCurseValue(curse, shield.GetCurrentHealth(), shield.health, "HP");

        if (player.standingData.sinceGrounded < 0.3f && !player.input.isSpringting)
        {
            c += Time.deltaTime;
        }
        else
        {
            // Decay is proportional rather than linear: at 60 fps about 13% of the charge is lost
            // each frame.
            c = Mathf.Lerp(c, 0, Time.deltaTime * 8);
        }

        // Cutoff is 1 - c/chargeTime. With chargeTime 1, a charge of 0.25 gives 0.75, and a full
        // charge reaches 0.
        rimRend.material.SetFloat("_Cutoff", 1 - c/chargeTime);
        if (c <= 0.0001f)
        {
            if (rimRend.gameObject.activeSelf)
            {
                rimRend.gameObject.SetActive(false);
            }
        }
        else
        {
            if (!rimRend.gameObject.activeSelf)
            {
                rimRend.gameObject.SetActive(true);
            }
        }

        if (c > chargeTime)
        {
            // Plays in when not already in that state, or when in that state but stopped at zero
            // scale.
            if (anim.currentState != CurveAnimationUse.In || (!anim.IsPlaying() && anim.transform.localScale == new Vector3(0, 0, 0)))
            {
                anim.PlayIn();
            }
        }
        else
        {
            if (anim.currentState != CurveAnimationUse.Out && !anim.IsPlaying())
            {
                anim.PlayOut();
            }
        }
    }
}
