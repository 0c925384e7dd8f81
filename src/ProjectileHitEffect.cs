/*
 * Base for child hit reactions that ProjectileHit calls in turn; MustReturn halts the hit.
 */
using UnityEngine;

public abstract class ProjectileHitEffect : MonoBehaviour
{
	public abstract HitEffect Hit(RaycastHit hit, GameObject gameObject);
}
