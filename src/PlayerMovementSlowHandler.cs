/*
 * Combines active movement slows into the player's speed multiplier each physics step. It also
 * emits slow particles when a slow is added.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerMovementSlowHandler : MonoBehaviour
{
	public ParticleSystem cameraParticles;

	public ParticleSystem worldParticles;

	private List<StatusEffect> statusEffects = new List<StatusEffect>();

	private Player player;

	private RigidbodyHolder rigHolder;

	private void Start()
	{
		rigHolder = GetComponentInParent<RigidbodyHolder>();
		player = GetComponentInParent<Player>();
	}

	private void FixedUpdate()
	{
		float num = 1f;
		for (int i = 0; i < statusEffects.Count; i++)
		{
			statusEffects[i].UpdateStatusEffect();
			// Each slow moves the multiplier toward zero by its amount, clamped to 0–1: two 0.5
			// slows give 0.5, then 0.25.
			num = Mathf.Lerp(num, 0f, statusEffects[i].amount);
			if (statusEffects[i].duration <= 0f)
			{
				statusEffects.Remove(statusEffects[i]);
				// Stepping i back keeps the next effect from being skipped after a removal.
				i--;
			}
		}
		player.stats.speedMultiplier = num;
	}

	internal void AddSlow(float amount, float duration, Landfall.Network.TABGPlayerClient sender)
	{
		StatusEffect statusEffect = new StatusEffect();
		statusEffect.duration = duration;
		statusEffect.amount = amount;
		statusEffect.sender = sender;
		if ((bool)cameraParticles)
		{
			// An amount of 0.5 emits 5 particles in each system.
			cameraParticles.Emit((int)(amount * 10f));
		}
		if ((bool)worldParticles)
		{
			worldParticles.Emit((int)(amount * 10f));
		}
		statusEffects.Add(statusEffect);
	}
}
