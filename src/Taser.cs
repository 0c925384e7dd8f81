/*
 * Tases the root of any target that carries PhysicsEffects for a quarter of taseTime, so the
 * default of 4 gives 1 second.
 */
using UnityEngine;

public class Taser : PlayerEffect
{
    public float taseTime = 4.0f;

    void Start()
    {
    }

    public override void DoEffect(Transform target, float rangeMultiplier)
    {
        PhysicsEffects p = target.transform.root.GetComponent<PhysicsEffects>();

        if(p)
        {
            p.Tase(taseTime * 0.25f);
        }
    }
}
