/*
 * Plays the local player's 2D sound cues as FMOD one-shots: death, heartbeat, damage taken,
 * catapult, reload done, and a hit sound that sums all damage reported in a frame. PlayHit only
 * adds to the frame's damage and records the damaged player's remaining health. LateUpdate then
 * plays a single hit sound whose volume follows that total and whose pitch comes from
 * hpToPitchCurve, and clears the total. PlayHit also passes every hit on to hitmarkAction
 * subscribers.
 */
using System;
using FMODUnity;
using UnityEngine;

public class Player2dSFX : MonoBehaviour
{
	[EventRef]
	public string death;

	[EventRef]
	public string HeartBeat;

	[EventRef]
	public string PlayerHit;

	[EventRef]
	public string Damage;

	[EventRef]
	public string Catapult;

	[EventRef]
	public string ReloadDone;

	private Transform playerPosition;

	public AnimationCurve hpToPitchCurve;

	private float remainingHp = 100f;

	private void Start()
	{
		HasControl componentInParent = GetComponentInParent<HasControl>();
		// The emitter on this object is switched on only for the player that has control;
		// otherwise its enabled state stays as it was set up.
		if ((bool)componentInParent && componentInParent.hasControl)
		{
			GetComponent<StudioEventEmitter>().enabled = true;
		}
		playerPosition = base.transform.root.GetComponentInChildren<Hip>().transform;
	}

	private float dmgThisFrame;

	public Action<Vector3, float, float, Damagable, float> hitmarkAction;

	private void LateUpdate()
	{
		if (dmgThisFrame > 0f)
		{
			Vector3 pos = default(Vector3);
			// Volume is the frame's damage over 80, clamped to 0..1, so 40 damage gives 0.5 and
			// anything from 80 up plays at full volume.
			RuntimeManager.PlayOneShot(PlayerHit, pos, Mathf.Clamp(dmgThisFrame / 80f, 0f, 1f), hpToPitchCurve.Evaluate(remainingHp));
			dmgThisFrame = 0f;
		}
	}

	public void PlayCatapult()
	{
		if (playerPosition == null)
		{
			playerPosition = base.transform.root.GetComponentInChildren<Hip>().transform;
		}
		if (playerPosition != null)
		{
			RuntimeManager.PlayOneShot(Catapult, playerPosition.position, 1f, 1f);
		}
	}

	public void PlayHeartBeat()
	{
		Vector3 pos = default(Vector3);
		RuntimeManager.PlayOneShot(HeartBeat, pos, 1f, 1f);
	}

	public void PlayHit(Vector3 hitPos, float dmg, float multiplier, Damagable damagedPlayer, float healing = 0f)
	{
		if ((bool)damagedPlayer && (bool)damagedPlayer.playerDeath && damagedPlayer.playerDeath.dead)
		{
			return;
		}
		if ((bool)damagedPlayer && (bool)damagedPlayer.playerDeath)
		{
			remainingHp = damagedPlayer.playerDeath.health * damagedPlayer.playerDeath.player.stats.Health();
		}
		dmgThisFrame += dmg;
		hitmarkAction?.Invoke(hitPos, dmg, multiplier, damagedPlayer, healing);
	}

	public void TakeDamage()
	{
		Vector3 pos = default(Vector3);
		RuntimeManager.PlayOneShot(Damage, pos, 1f, 1f);
	}

	public void Die()
	{
		Vector3 pos = default(Vector3);
		RuntimeManager.PlayOneShot(death, pos, 1f, 1f);
	}

	internal void PlayReloadDone(Vector3 gunPos)
	{
		RuntimeManager.PlayOneShot(ReloadDone, gunPos, 1f, 1f);
	}
}
