/*
 * Applies a taser stun to a ragdoll character. Tase sets a countdown, makes the ragdoll fall, and
 * may drop the held weapon. FixedUpdate then shakes every cached rigidbody with random oscillating
 * torque until the countdown runs out or the character dies. Start caches the ragdoll and
 * rigidbody list, so Tase and FixedUpdate depend on Start having run.
 */
using System.Collections.Generic;
using UnityEngine;

public class PhysicsEffects : MonoBehaviour
{
	private void Start()
	{
		this.ragdoll = base.GetComponent<RagdollHandler>();
		this.allRigs = base.GetComponent<RigidbodyHolder>();
		this.death = base.GetComponent<PlayerDeath>();
		this.holding = base.GetComponent<Holding>();
		this.m_rigidbodies = this.allRigs.AllRigs;
	}

	private void FixedUpdate()
	{
		if (this.taserEffect > 0f && !this.death.dead)
		{
			this.taserEffect -= Time.fixedDeltaTime;
			int i = 0;
			while (i < this.m_rigidbodies.Count)
			{
				Rigidbody rigidbody = this.m_rigidbodies[i];
				// Both torques scale with cos(time*15), a period of about 0.42 s, so the shake
				// reverses direction roughly 2.4 times per second.
				rigidbody.AddTorque(Random.insideUnitSphere * 100f * Mathf.Cos(Time.time * 15f), ForceMode.Force);
				rigidbody.AddTorque(Random.insideUnitSphere * 2000f * Mathf.Cos(Time.time * 15f), ForceMode.Acceleration);
				i++;
			}
		}
	}

	public void Tase(float m)
	{
		// Both the shake and the fall last 4 seconds per unit of m, so m = 0.5 gives 2 seconds.
		this.taserEffect = 4f * m;
		this.ragdoll.Fall(4f * m, false);
		Player component = base.transform.root.GetComponent<Player>();
		// A weapon is dropped only when the root has a Player and m is above 0.3.
		if (component && m > 0.3f)
		{
			Pickup.EquipSlots currentWeapon = component.m_weaponHandler.CurrentWeapon;
			Pickup equipmentInSlot = component.m_inventory.GetEquipmentInSlot(currentWeapon);
			// Only the three weapon slots qualify. Attachments are stripped from the slot first,
			// then one of the item is dropped.
			if (equipmentInSlot && (currentWeapon == Pickup.EquipSlots.WeaponSlot01 || currentWeapon == Pickup.EquipSlots.WeaponSlot02 || currentWeapon == Pickup.EquipSlots.WeaponSlot03))
			{
				component.m_inventory.RemoveAllAttatchmentsFromSlot(currentWeapon);
				component.m_interactionHandler.Drop(equipmentInSlot.m_itemIndex, 1, true, currentWeapon, false, false);
			}
		}
	}

	public float taserEffect;

	private RagdollHandler ragdoll;

	private RigidbodyHolder allRigs;

	private PlayerDeath death;

	private Holding holding;

	private List<Rigidbody> m_rigidbodies;
}
