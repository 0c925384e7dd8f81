/*
 * Fires hitEvent whenever the projectile's ProjectileHit reports a hit, finding it among the
 * parents or, for a detached object, on the UnparentAndFollow target.
 */
using UnityEngine;
using UnityEngine.Events;

public class BulletHitEvent : MonoBehaviour
{
    public UnityEvent hitEvent;

    // Start is called before the first frame update
    void Start()
    {
        var hit = GetComponentInParent<ProjectileHit>();
        if (!hit)
        {
            var unparent = GetComponentInParent<UnparentAndFollow>();
            if (unparent)
            {
                hit = unparent.target.GetComponent<ProjectileHit>();
            }
        }

        if (hit)
        {
            hit.hitAction += Hit;
        }
    }

    public void Hit(RaycastHit hit)
    {
        hitEvent.Invoke();
    }
}
