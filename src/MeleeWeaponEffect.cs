/*
 * Base class for melee hit effects; each subclass decides what happens when a weapon hits a
 * Damagable, given the collision.
 */
using UnityEngine;

public abstract class MeleeWeaponEffect : MonoBehaviour
{
	public abstract void HitDamagable(Damagable damagable, Collision col);
}
