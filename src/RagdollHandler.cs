/*
 * Each managed update decides whether the character is ragdolled and fades physical control back
 * in afterwards. Fall raises the timeToFall countdown. While the countdown or death is active,
 * notRagdollMultiplier is zero; otherwise it climbs 0.3 per second, about 3.3 s to reach 1. That
 * value drives every DragHandler's dragAmount. Below 0.5 it also clears collider materials, and
 * the originals saved by index in Start are restored above it.
 */
using System.Collections.Generic;
using UnityEngine;

public class RagdollHandler : ManagedUpdateObject
{
	protected override void Start()
	{
		this.player = base.GetComponent<Player>();
		this.standingData = base.GetComponent<StandingDataHandler>();
		this.rigs = base.GetComponent<RigidbodyHolder>();
		this.colliders = base.GetComponentsInChildren<Collider>();
		this.defaultMats = new PhysicMaterial[this.colliders.Length];
		for (int i = 0; i < this.colliders.Length; i++)
		{
			this.defaultMats[i] = this.colliders[i].sharedMaterial;
		}
		this.death = base.GetComponent<PlayerDeath>();
		this.swimming = base.GetComponent<Swimming>();
		this.m_rigidbodies = this.rigs.AllRigs;
		this.m_dragHandlers = this.rigs.DragHandlers;
		base.Start();
	}

	public override void ManagedUpdate()
	{
		if (this.player.isSimplified)
		{
			return;
		}
		if (this.swimming && this.swimming.isSwimming)
		{
			// Swimming ends any fall at once.
			this.timeToFall = -1f;
		}
		// Above 0.5 the countdown drains even while airborne; from there on it only drains on the
		// ground. A 2 s fall in mid-air drops to about 0.5 and holds until landing.
		if (this.timeToFall > 0.5f || this.standingData.isGrounded)
		{
			this.timeToFall -= Time.deltaTime;
		}
		if (this.timeToFall > 0f || this.death.dead)
		{
			this.notRagdollMultiplier = 0f;
			this.isRagdoll = true;
		}
		else
		{
			this.notRagdollMultiplier += Time.deltaTime * 0.3f;
			this.notRagdollMultiplier = Mathf.Clamp(this.notRagdollMultiplier, 0f, 1f);
			this.isRagdoll = false;
		}
		for (int i = 0; i < this.m_rigidbodies.Count; i++)
		{
			if (this.m_rigidbodies[i])
			{
				DragHandler dragHandler = this.m_dragHandlers[i];
				if (dragHandler)
				{
					dragHandler.dragAmount = this.notRagdollMultiplier;
				}
			}
		}
		for (int j = 0; j < this.colliders.Length; j++)
		{
			if (this.colliders[j])
			{
				if (this.notRagdollMultiplier < 0.5f)
				{
					this.colliders[j].sharedMaterial = null;
				}
				else
				{
					this.colliders[j].sharedMaterial = this.defaultMats[j];
				}
			}
		}
		// Clamping each step to 0.03 s makes long frames count less toward the one-second grace
		// period.
		this.lifeCounter += Mathf.Clamp(Time.deltaTime, 0f, 0.03f);
	}

	public void Fall(float time, bool forceFall = false)
	{
		// During the first counted second, unforced falls are ignored.
		if (this.lifeCounter < 1f && !forceFall)
		{
			return;
		}
		// A shorter fall never cuts an ongoing one.
		if (time > this.timeToFall)
		{
			this.timeToFall = time;
		}
	}

	public float timeToFall;

	[HideInInspector]
	public bool isRagdoll;

	public float notRagdollMultiplier = 1f;

	private RigidbodyHolder rigs;

	private Collider[] colliders;

	private PhysicMaterial[] defaultMats;

	private StandingDataHandler standingData;

	private PlayerDeath death;

	private Swimming swimming;

	private float lifeCounter;

	private Player player;

	private List<Rigidbody> m_rigidbodies;

	private List<DragHandler> m_dragHandlers;
}
