/*
 * Base for surfaces that react when a projectile hits them. ProjectileHit asks the surface on the
 * hit object before and after its own hit effects; a surface that returns MustReturn ends the
 * hit there, CanContinue lets the projectile's normal hit go on.
 */
using UnityEngine;

public abstract class ProjectileHitSurface : MonoBehaviour
{
    public abstract HitEffect HitSurface(RaycastHit hit, GameObject projectile);
}
