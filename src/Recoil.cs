/*
 * AddRecoil runs per shot and scales every output by the player's recoil stat times
 * projectileMultiplier. It feeds the ADS and moving-part animations and pushes the holder's torso
 * and hip, or all its rigidbodies, backwards. It also kicks the camera and jolts the weapon's own
 * body with random jitter. Start caches siblings, any attachment recoil multiplier and, when
 * already held, the holder's rigidbodies. The camera component is fetched on the first shot and
 * dropped in Update once the weapon is put down.
 */
using System;
using System.Collections.Generic;
using TABG;
using UnityEngine;

public class Recoil : MonoBehaviour
{
	private void Start()
	{
		this.rig = base.GetComponent<Rigidbody>();
		this.mMovingWeaponParts = base.GetComponentsInChildren<MovingWeaponPart>();
		this.holdableObject = base.GetComponent<HoldableObject>();
		this.ads = base.GetComponentInChildren<ADS>();
		AttachmentStats componentInChildren = base.GetComponentInChildren<AttachmentStats>();
		if (componentInChildren)
		{
			// An attachment replaces the default multiplier of 1 on body pushes.
			this.recoilMultiplier = componentInChildren.recoilMultiplier;
		}
		if (this.holdableObject.holder != null)
		{
			this.m_rigidbodies = this.holdableObject.holder.GetComponent<RigidbodyHolder>().AllRigs;
		}
	}

	private void Update()
	{
		if (this.holdableObject && !this.holdableObject.isHeld && this.cameraRecoil)
		{
			this.cameraRecoil = null;
		}
	}

	public void AddRecoil(bool ADS)
	{
		float num = 1f;
		// Recoil does nothing unless a player holds the weapon.
		if (!this.holdableObject.m_player)
		{
			return;
		}
		num *= this.holdableObject.m_player.stats.recoilMultiplier * this.projectileMultiplier;
		if (!this.cameraRecoil && this.holdableObject)
		{
			this.cameraRecoil = this.holdableObject.holder.GetComponentInChildren<CameraRecoil>();
		}
		if (this.ads)
		{
			this.ads.PlayRecoilAnimation(num);
		}
		if (this.mMovingWeaponParts != null && this.callPhysicsAnimationsAutomatically)
		{
			for (int i = 0; i < this.mMovingWeaponParts.Length; i++)
			{
				this.mMovingWeaponParts[i].PlayRecoilAnimation(num);
			}
		}
		// Both torso and hip forces must be nonzero for the body push, the optional fall and
		// StayInPlace recoil to apply.
		if (this.holdableObject && this.holdableObject.holder && this.torsoForco != 0f && this.hipForco != 0f)
		{
			this.holdableObject.holder.GetComponentInChildren<Torso>().GetComponent<Rigidbody>().AddForce(this.torsoForco * this.recoilMultiplier * num * -base.transform.forward, ForceMode.VelocityChange);
			this.holdableObject.holder.GetComponentInChildren<Hip>().GetComponent<Rigidbody>().AddForce(this.hipForco * this.recoilMultiplier * num * -base.transform.forward, ForceMode.VelocityChange);
			if (this.fall && this.falltime > 0f)
			{
				// Falls pass forceFall false, so RagdollHandler's first-second grace period still
				// applies.
				this.holdableObject.holder.GetComponent<RagdollHandler>().Fall(this.falltime, false);
			}
			this.holdableObject.holder.GetComponent<StayInPlace>().Recoil((this.torsoForco + this.hipForco) * num * -base.transform.forward);
		}
		float num2 = 1f;
		if (this.holdableObject && this.holdableObject.m_player)
		{
			num2 *= this.holdableObject.m_player.stats.selfKnockbackMultiplier;
		}
		if (this.holdableObject && this.holdableObject.holder && this.forceToAllRigs != 0f)
		{
			// Also scaled by self-knockback; m_rigidbodies is the list cached in Start.
			for (int j = 0; j < this.m_rigidbodies.Count; j++)
			{
				this.m_rigidbodies[j].AddForce(this.forceToAllRigs * this.recoilMultiplier * num * num2 * -base.transform.forward, ForceMode.VelocityChange);
			}
			this.holdableObject.holder.GetComponent<StayInPlace>().Recoil(this.forceToAllRigs * 2f * num * -base.transform.forward);
		}
		if (this.cameraRecoil)
		{
			float num3 = 1f;
			if (this.holdableObject && this.holdableObject.m_player)
			{
				num3 *= this.holdableObject.m_player.stats.fireRateMultiplier;
			}
			// Each axis gets an independent offset: recoil (2, 1) with randomRecoil (0.5, 0) gives
			// x from 1.5 to 2.5 and y of exactly 1. The fire-rate stat goes to CameraRecoil
			// separately.
			this.cameraRecoil.AddRecoil((this.recoil + new Vector2(UnityEngine.Random.Range(-this.randomRecoil.x, this.randomRecoil.x), UnityEngine.Random.Range(-this.randomRecoil.y, this.randomRecoil.y))) * num * this.hiddenMultiplier * this.publicMultiplier, this.recoilCurve, num3);
		}
		if (this.rig == null)
		{
			this.rig = base.GetComponent<Rigidbody>();
		}
		// With both multipliers at 1 this is 1.2 × the player scale.
		float num4 = 1f * (1f + this.hiddenMultiplier * this.publicMultiplier * 0.2f) * num;
		if (ADS)
		{
			num4 *= this.ADSMovementMultiplier;
		}
		if (ADS)
		{
			num4 = 0f;
		}
		// Force and torque offsets are drawn per axis in local space, then turned into world
		// space.
		this.rig.AddForce(base.transform.TransformDirection(this.gunForce + new Vector3(UnityEngine.Random.Range(-this.gunForceRandom.x, this.gunForceRandom.x), UnityEngine.Random.Range(-this.gunForceRandom.y, this.gunForceRandom.y), UnityEngine.Random.Range(-this.gunForceRandom.z, this.gunForceRandom.z))) * num4, ForceMode.VelocityChange);
		this.rig.AddTorque(base.transform.TransformDirection(this.gunTorque + new Vector3(UnityEngine.Random.Range(-this.gunTorqueRandom.x, this.gunTorqueRandom.x), UnityEngine.Random.Range(-this.gunTorqueRandom.y, this.gunTorqueRandom.y), UnityEngine.Random.Range(-this.gunTorqueRandom.z, this.gunTorqueRandom.z))) * num4, ForceMode.VelocityChange);
	}

	[Header("")]
	public Vector3 gunForce;

	public Vector3 gunForceRandom;

	[Header("")]
	public Vector3 gunTorque;

	public Vector3 gunTorqueRandom;

	[Header("")]
	private Rigidbody rig;

	[Header("")]
	public Vector2 recoil;

	public Vector2 randomRecoil;

	public float ADSMovementMultiplier = 0.5f;

	public float publicMultiplier = 1f;

	[HideInInspector]
	public float hiddenMultiplier = 1f;

	public float projectileMultiplier = 1f;

	public AnimationCurve recoilCurve;

	private CameraRecoil cameraRecoil;

	private HoldableObject holdableObject;

	private MovingWeaponPart[] mMovingWeaponParts;

	private ADS ads;

	public float torsoForco;

	public float hipForco;

	public float forceToAllRigs;

	public bool fall;

	public float falltime;

	public bool callPhysicsAnimationsAutomatically = true;

	private float recoilMultiplier = 1f;

	private List<Rigidbody> m_rigidbodies;
}
