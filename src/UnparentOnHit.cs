/*
 * Registers itself with the nearest ProjectileHit on itself or its parents.
 */
using UnityEngine;

public class UnparentOnHit : MonoBehaviour
{
    private void Start()
    {
        GetComponentInParent<ProjectileHit>().unparent = this;
    }
}
