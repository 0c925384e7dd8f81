/*
 * At Start, multiplies the parent projectile's damage by dmgMultiplier. If setDMG is positive, it
 * replaces the damage with setDMG divided by the global damage multiplier.
 */
using UnityEngine;

public class ParentBulletStats : MonoBehaviour
{

    public float setDMG = -1f;
    public float dmgMultiplier = 1f;

    // Use this for initialization
    void Start()
    {
        ProjectileHit projectileHit = GetComponentInParent<ProjectileHit>();
        projectileHit.damage *= dmgMultiplier;
        if(setDMG > 0)
        {
            projectileHit.damage = setDMG / PlayerDeath.globalDmgMultiplier;
        }
    }
}
