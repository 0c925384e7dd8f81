/*
 * Drives a red vignette and chromatic aberration from damage as a damped spring. TakeDamage kicks
 * damageVelocity, and Update integrates it into damageValue. FixedUpdate damps the velocity and
 * pulls damageValue back toward zero. Child ParticleParent effects facing the hit direction also
 * play. Visuals only change while the root has visual control.
 */
using UnityEngine;
using UnityEngine.PostProcessing;


public class DamageEffects : MonoBehaviour
{
    WobbleShake screenShake;
    ParticleParent[] particleParents;

    public PostProcessingProfile post;

    Transform comparedTransform;

    public float damageValue;
    public float damageVelocity;

    Transform hip;

    PlayerDeath death;
    HasControl hasControl;
    // Use this for initialization
    void Start ()
    {
        hasControl = transform.root.GetComponent<HasControl>();
        
        death = transform.root.GetComponent<PlayerDeath>();
        screenShake = transform.root.GetComponentInChildren<WobbleShake>();

        particleParents = GetComponentsInChildren<ParticleParent>();
        hip = transform.root.GetComponentInChildren<Transform>().transform;
        if (transform.root.GetComponentInChildren<PlayerCamera>(true))
        {
            comparedTransform = transform.root.GetComponentInChildren<IgnoreLocalAxis>(true).transform;
        }
    }

    /// <summary>
    /// Puts the shared profile back to neutral, and does so only when running in the editor.
    /// </summary>
    void OnDestroy()
    {
        if (!Application.isEditor)
        {
            return;
        }
        post.depthOfField.enabled = false;

        var vignett = post.vignette.settings;
        vignett.color = Color.white;
        post.vignette.settings = vignett;

        var aberration = post.chromaticAberration.settings;
        aberration.intensity = 0f;
        post.chromaticAberration.settings = aberration;
    }

    // Update is called once per frame
    void Update ()
    {
        if (!post)
        {
            return;
        }
        if (hasControl && hasControl.hasVisualControl)
        {
            // Frame time is capped at 0.03 s so a long frame can't make the value jump.
            damageValue += damageVelocity * Mathf.Clamp(Time.deltaTime, 0f, 0.03f) * 20f;

            var vignett = post.vignette.settings;
            // damageValue of about 0.33 gives full red; 0.2 gives full aberration.
            vignett.color = Color.Lerp(Color.white, Color.red, Mathf.Clamp(damageValue * 3, 0, 1));
            post.vignette.settings = vignett;

            var aberration = post.chromaticAberration.settings;
            aberration.intensity = Mathf.Clamp(damageValue * 5, 0, 1);
            post.chromaticAberration.settings = aberration;
        }
    }

    void FixedUpdate()
    {
        damageVelocity *= 0.6f;
        damageVelocity -= damageValue * 0.05f;
    }

    public void TakeDamage(Vector3 damage, bool noPart = false)
    {
        damage = Vector3.ClampMagnitude(damage, 100);

        // Each unit of damage adds 0.02, capped at 1, so magnitude 25 adds 0.5 and 50 or more adds
        // the full 1.
        float amount = damage.magnitude * 0.02f;

        amount = Mathf.Clamp(amount, 0, 1);
        damageVelocity += amount;

        if (!noPart)
        {
            DirectionalParticles(comparedTransform.InverseTransformDirection(-damage));
        }
        
    }

    void DirectionalParticles(Vector3 damage)
    {
        // Swapping y and z puts the direction in the parents' local x/y plane. A parent plays when
        // its angle to the hit is under 15 degrees plus half the damage magnitude.
        damage = new Vector3(damage.x, damage.z, damage.y);
        for (int i = 0; i < particleParents.Length; i++)
        {
            Vector3 localPos = particleParents[i].transform.localPosition;
            Vector3 otherLocalPos = damage;
            localPos.z = 0;
            otherLocalPos.z = 0;
            if (Vector3.Angle(localPos, otherLocalPos) < (15 + damage.magnitude * 0.5f))
            {
                float forwardFactor = 1 - (Vector3.Angle(localPos, otherLocalPos) / (15 + damage.magnitude * 0.5f));
                particleParents[i].Play(damage.magnitude, forwardFactor);
            }
            
        }
    }
}
