/*
 * Rotates the camera between its parent's rotation and the head's rotation according to how weak
 * the character's look strength is. LateUpdate takes a head-follow weight of 1 minus look strength
 * and eases it at rate 20. Skydiving targets zero and sitting sets it to zero at once. The camera
 * rotation then eases at rate 10 toward the blend.
 */
using UnityEngine;

public class CameraPhysics : MonoBehaviour
{
    private Sitting sitting;

    private float currentHeadBob;

    public DamageEffects effects;

    private Skydiving skydiving;

    private StandingDataHandler standingData;

    private PlayerDeath death;

    private Strength str;

    private Transform headTarget;

    private float fallingValue;

    private float fallingEffectValue;

    private float minBobble;

    private void Start()
    {
        this.sitting = base.transform.root.GetComponent<Sitting>();
        this.effects = base.transform.root.GetComponent<DamageEffects>();
        this.skydiving = base.transform.root.GetComponent<Skydiving>();
        this.standingData = base.transform.GetComponentInParent<StandingDataHandler>();
        this.death = base.transform.root.GetComponent<PlayerDeath>();
        this.str = base.transform.root.GetComponent<Strength>();
        this.headTarget = base.transform.root.GetComponentInChildren<Head>().transform;
    }

    private void LateUpdate()
    {
        float physicsValue = this.GetPhysicsValue();
        if (this.skydiving.enabled)
        {
            physicsValue = 0f;
        }
        if (this.sitting.isSeated)
        {
            this.currentHeadBob = 0f;
        }
        else
        {
            // The target is clamped to 0..1, e.g. a look strength of 0.7 targets 0.3, so the
            // camera follows the head 30% of the way.
            this.currentHeadBob = Mathf.Lerp(this.currentHeadBob, Mathf.Clamp(physicsValue, 0f, 1f), Time.deltaTime * 20f);
        }


        // A weight of 0 keeps the parent's rotation and 1 matches the head's rotation.
        Quaternion andSpine = Quaternion.Lerp(base.transform.parent.rotation, this.headTarget.rotation, this.currentHeadBob);

		base.transform.rotation = Quaternion.Lerp(base.transform.rotation, andSpine, Time.deltaTime * 10f);
    }

    private float GetPhysicsValue()
    {
        return 1f - this.str.lookStrenth;
    }
}
