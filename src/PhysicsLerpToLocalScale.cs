/*
 * Springs a RectTransform's sizeDelta toward targetScale. Velocity gains the remaining difference
 * and is damped by drag, either each physics step or each frame. Update applies the velocity
 * scaled by spring and a clamped delta time.
 */
using UnityEngine;

public class PhysicsLerpToLocalScale : MonoBehaviour
{
    public float hitFriction = 0.5f;
    public float killVelocity = 0.1f;
    public float spring = 10f;
    public float drag = 0.8f;

    public OneShotSFX hitTargetSound;

    public bool hardTarget;

    public Vector2 targetScale;

    private Vector2 velocity;
    private Vector2 startScale;

    private float startDistToTarget;

    private RectTransform rectTransform;

    public bool useFixedUpdate = true;

    public bool unscaled;

    private int soundPlays;

    private void Awake()
    {
        rectTransform = transform as RectTransform;
    }

    void Start()
    {
        Initialize();
    }

    /// <summary>
    /// Call this again after changing targetScale, so the hard-target overshoot test uses the new
    /// distance.
    /// </summary>
    public void Initialize()
    {
        startScale = rectTransform.sizeDelta;
        startDistToTarget = Vector2.Distance(startScale, targetScale);
    }


    private void UpdateVelocity()
    {
        var diff = (targetScale - rectTransform.sizeDelta);
        velocity += diff;
        velocity *= drag;
    }
    private void FixedUpdate()
    {
        if (useFixedUpdate)
        {
            UpdateVelocity();
        }
    }

    public void AddForce(Vector2 force)
    {
        velocity += force;
    }

    private Vector2 DeltaPos()
    {
        // Delta time is capped at 0.05 so a long frame cannot jump far. For example, a velocity of
        // (100, 0) with spring 10 at dt 0.016 grows the width by 16.
        return velocity * spring * Mathf.Clamp(unscaled ? Time.unscaledDeltaTime : Time.deltaTime, 0f, 0.05f);
    }

    private void Update()
    {
        if (!useFixedUpdate)
        {
            UpdateVelocity();
        }

        var vec = DeltaPos();

        rectTransform.sizeDelta += vec;

        // Once the size is farther from the start than the target was, it counts as having passed
        // the target. The velocity is then reversed, scaled by hitFriction, and the size snaps to
        // the target.
        if (hardTarget && Vector2.Distance(startScale, rectTransform.sizeDelta) > startDistToTarget)
        {
            Debug.Log("SWITCH");
            velocity = -velocity * hitFriction;
            if (velocity.magnitude < killVelocity)
            {
                velocity = Vector2.zero;
            }

            // soundPlays is never reset, so the hit sound plays at most once per component.
            if (soundPlays < 1 && hitTargetSound)
            {
                hitTargetSound.Play();
                soundPlays++;
            }

            rectTransform.sizeDelta = targetScale;


        }
    }
}
