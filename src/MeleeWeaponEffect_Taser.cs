/*
 * On a hit, tases the target root's PhysicsEffects for a quarter of taseTime (1 s by default) and
 * plays a particle effect at the first contact.
 */
using UnityEngine;

public class MeleeWeaponEffect_Taser : MeleeWeaponEffect
{
	public override void HitDamagable(Damagable damagable, Collision col)
	{
		PhysicsEffects component = damagable.transform.root.GetComponent<PhysicsEffects>();
		if (component)
		{
			component.Tase(this.taseTime / 4f);
		}
		// Assumes the collision has at least one contact point.
		ParticlePlayer.PlayEffect(21, col.contacts[0].point, col.contacts[0].normal, null);
	}

	public float taseTime = 4f;
}
