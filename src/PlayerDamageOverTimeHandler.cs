/*
 * Applies fire and poison damage over time to a player and shows matching particles. AddDot splits
 * the total damage into equal per-tick amounts and queues a StatusEffect. Update ticks every
 * effect and removes expired ones; damage is applied directly offline, and in network matches only
 * by the controlling local player, with the sender as owner. Each tick also emits particles,
 * camera ones for the local player and world ones otherwise, and plays a hit sound on the local
 * player when that player caused the damage.
 */
using System;
using System.Collections.Generic;
using Landfall.Network;
using UnityEngine;

public class PlayerDamageOverTimeHandler : MonoBehaviour
{
	public ParticleSystem cameraParticlesFire;

	public ParticleSystem worldParticlesFire;

	public ParticleSystem cameraParticlesPoison;

	public ParticleSystem worldParticlesPoison;

	public ParticleSystem cameraAssassinParticlesPoison;

	public ParticleSystem worldAssassinParticlesPoison;

	private Player player;

	private List<StatusEffect> statusEffects = new List<StatusEffect>();

	private float totalFireDmg;

	private float totalDMG;

	private void Start()
	{
		player = GetComponentInParent<Player>();
	}

	private void Update()
	{
		for (int i = 0; i < statusEffects.Count; i++)
		{
			statusEffects[i].UpdateStatusEffect(delegate
			{
				if (!PhotonServerConnector.IsNetworkMatch && !BossFightHandler.IN_BOSS_FIGHT && (bool)player)
				{
					// Offline and outside boss fights, damage is applied directly with an upward
					// force, using the effect's own lethality.
					player.m_playerDeath.TakeDamage(Vector3.up * statusEffects[i].amount, ((Component)player.Torso).transform.position, downDamage: false, null, shouldDamageTimer: false, dealSelfDamage: false, null, null, giveDMGFeedback: false, statusEffects[i].lethal);
				}
				else if (player == Player.localPlayer && (bool)player && (bool)player.m_hasControl && player.m_hasControl.hasControl && !statusEffects[i].sender.IsDead)
				{
					// In network matches or boss fights, only the controlling local player applies
					// damage, credited to the sender and pushed in a random horizontal direction.
					// Ticks from a dead sender deal no damage.
					InternalNetworkOwner owner = new InternalNetworkOwner(statusEffects[i].sender.PlayerIndex, null);
					Vector3 onUnitSphere = UnityEngine.Random.onUnitSphere;
					onUnitSphere.y = 0f;
					onUnitSphere = onUnitSphere.normalized;
					player.m_playerDeath.TakeDamage(onUnitSphere * statusEffects[i].amount, ((Component)player.Torso).transform.position, downDamage: false, null, shouldDamageTimer: false, dealSelfDamage: true, null, owner, giveDMGFeedback: false, statusEffects[i].lethal, dontReturnToSender: true);
				}
				EmitParts(statusEffects[i].effectType, statusEffects[i].amount);
				// Hit sounds play only when the damaged player is someone else and is neither dead
				// nor down. Offline they always play; online they play only if the local client
				// sent the effect.
				if (!(player == Player.localPlayer))
				{
					if (!PhotonServerConnector.IsNetworkMatch)
					{
						if (!player.m_playerDeath.dead && !player.m_playerDeath.isDown)
						{
							Player.localPlayer.m_player2dSFX.PlayHit(((Component)player.Torso).transform.position, statusEffects[i].amount, 1f, null);
						}
					}
					else
					{
						InternalNetworkOwner owner2 = new InternalNetworkOwner(statusEffects[i].sender.PlayerIndex, null);
						if (owner2.IsMine() && !player.m_playerDeath.dead && !player.m_playerDeath.isDown)
						{
							Player.localPlayer.m_player2dSFX.PlayHit(((Component)player.Torso).transform.position, statusEffects[i].amount, 1f, null);
						}
					}
				}
			});
			if (statusEffects[i].duration <= 0f)
			{
				statusEffects.RemoveAt(i--);
			}
		}
	}

	private void EmitParts(PlayerEffectType effectType, float amount)
	{
		if (player == Player.localPlayer)
		{
			// The local branch returns early whenever no fire camera particles are assigned, even
			// for poison effects.
			if (!cameraParticlesFire)
			{
				return;
			}
			ParticleSystem particleSystem = cameraParticlesFire;
			if (effectType == PlayerEffectType.Poison)
			{
				particleSystem = cameraParticlesPoison;
			}
			if (effectType == PlayerEffectType.AssassinPoison)
			{
				particleSystem = cameraAssassinParticlesPoison;
			}
			if ((bool)particleSystem)
			{
				// The particle count is three per damage point, truncated and clamped to 1..10: a
				// tick of 2.5 emits 7, and a tick of 0.1 still emits 1.
				particleSystem.Emit(Mathf.Clamp((int)(amount * 3f), 1, 10));
			}
			return;
		}
		ParticleSystem particleSystem2 = worldParticlesFire;
		if (effectType == PlayerEffectType.Poison)
		{
			particleSystem2 = worldParticlesPoison;
		}
		if (effectType == PlayerEffectType.AssassinPoison)
		{
			particleSystem2 = worldAssassinParticlesPoison;
		}
		if ((bool)particleSystem2)
		{
			particleSystem2.Emit(Mathf.Clamp((int)(amount * 3f), 1, 10));
		}
	}

	public void AddDot(float damage, float duration, TABGPlayerClient sender, PlayerEffectType effectType)
	{
		totalDMG += damage;
		StatusEffect statusEffect = new StatusEffect();
		statusEffect.duration = duration;
		statusEffect.sender = sender;
		statusEffect.effectType = effectType;
		if (effectType == PlayerEffectType.Fire)
		{
			statusEffect.tickRate = 0.25f;
			statusEffect.lethal = true;
		}
		if (effectType == PlayerEffectType.Poison)
		{
			statusEffect.lethal = false;
			statusEffect.tickRate = 0.5f;
		}
		if (effectType == PlayerEffectType.AssassinPoison)
		{
			statusEffect.lethal = false;
			statusEffect.tickRate = 0.5f;
		}
		// Per-tick damage is the total divided by the number of ticks: 10 fire damage over 2
		// seconds at 0.25 per tick gives 8 ticks of 1.25.
		damage /= duration / statusEffect.tickRate;
		statusEffect.amount = damage;
		EmitParts(effectType, statusEffect.amount);
		statusEffects.Add(statusEffect);
	}
}
