/*
 * Moves a ragdoll player into and out of a Seat. SetNewSeat assigns currentSeat, and then Update
 * calls SitDown; NetworkForceSit assigns the seat and calls SitDown directly. SitDown snaps the
 * Body transform to the seat, turns off interpolation and the MakeSureIDontGoThroughThings
 * components, and moves parts to the sitting layer; LateUpdate then keeps Body pinned to the seat.
 * GetOut sends only a request in a network match unless forced, may throw the ragdoll out with an
 * impulse, and ends in DoSharedGetOutStuff, which undoes the seating state. A seat that is
 * assigned while isSeated is false is still pending.
 */
using System.Collections.Generic;
using Landfall.Network;
using UnityEngine;

public class Sitting : MonoBehaviour
{
	public Seat currentSeat;

	public bool isSeated;

	private Rigidbody head;

	private Rigidbody torso;

	private Rigidbody leftArm;

	private Rigidbody leftHand;

	private Rigidbody rightArm;

	private Rigidbody rightHand;

	private Rigidbody hip;

	private Rigidbody leftLeg;

	private Rigidbody leftKnee;

	private Rigidbody leftFoot;

	private Rigidbody rightLeg;

	private Rigidbody rightKnee;

	private Rigidbody rightFoot;

	private Player player;

	private ConfigurableJoint hipJoint;

	private RigidbodyHolder rigs;

	private CameraMovement cameraMovement;

	private RagdollHandler ragdoll;

	private Strength strength;

	/// <summary>
	/// Seconds since SetNewSeat last assigned a seat; starts at 5 and grows in Update.
	/// </summary>
	public float sinceSit = 5f;

	/// <summary>
	/// Seconds since the last exit, reset in DoSharedGetOutStuff.
	/// </summary>
	public float sinceLeftSeat;

	private NetworkPlayer m_NetworkPlayer;

	private TABGInput.PlayerActions m_playerActions;

	private HasControl hasControl;

	private List<Rigidbody> m_rigidbodies;

	private SetRigidbodySettings rigSettings;

	private MakeSureIDontGoThroughThings[] makeSures;

	private PlayerStaticAnimations anims;

	private Vector3 localPos;

	private Vector3 localForward;

	private Vector3 localUp;

	private Transform body;

	private Transform rigidbodies;

	private void Awake()
	{
		makeSures = GetComponentsInChildren<MakeSureIDontGoThroughThings>();
		body = base.transform.Find("Body");
		if ((bool)body)
		{
			rigidbodies = body.Find("Rigidbodies");
		}
		player = GetComponent<Player>();
		rigSettings = GetComponent<SetRigidbodySettings>();
		hasControl = GetComponent<HasControl>();
		// Each body-part lookup expects its marker component in the hierarchy; a missing one
		// throws here.
		head = GetComponentInChildren<Head>().GetComponent<Rigidbody>();
		torso = GetComponentInChildren<Torso>().GetComponent<Rigidbody>();
		leftArm = GetComponentInChildren<ArmLeft>().GetComponent<Rigidbody>();
		leftHand = GetComponentInChildren<HandLeft>().GetComponent<Rigidbody>();
		rightArm = GetComponentInChildren<ArmRight>().GetComponent<Rigidbody>();
		rightHand = GetComponentInChildren<HandRight>().GetComponent<Rigidbody>();
		hip = GetComponentInChildren<Hip>().GetComponent<Rigidbody>();
		leftLeg = GetComponentInChildren<LegLeft>().GetComponent<Rigidbody>();
		leftKnee = GetComponentInChildren<KneeLeft>().GetComponent<Rigidbody>();
		leftFoot = GetComponentInChildren<FootLeft>().GetComponent<Rigidbody>();
		rightLeg = GetComponentInChildren<LegRight>().GetComponent<Rigidbody>();
		rightKnee = GetComponentInChildren<KneeRight>().GetComponent<Rigidbody>();
		rightFoot = GetComponentInChildren<FootRight>().GetComponent<Rigidbody>();
		rigs = GetComponent<RigidbodyHolder>();
		m_rigidbodies = rigs.AllRigs;
		strength = GetComponent<Strength>();
		ragdoll = GetComponent<RagdollHandler>();
		cameraMovement = GetComponentInChildren<CameraMovement>();
		anims = GetComponentInChildren<PlayerStaticAnimations>();
		m_playerActions = TABGInput.PlayerActions.Instance;
	}

	private void Start()
	{
		// m_NetworkPlayer stays null outside network matches, which sends SetNewSeat and GetOut
		// down their local paths.
		if (PhotonServerConnector.IsNetworkMatch)
		{
			m_NetworkPlayer = GetComponent<NetworkPlayer>();
		}
	}

	public void SetNewSeat(Seat seat)
	{
		if (isSeated)
		{
			return;
		}
		// In a network match only a request is sent; currentSeat is not set here.
		if (m_NetworkPlayer != null)
		{
			m_NetworkPlayer.RequestSeat(seat, SeatAction.GetIn);
			return;
		}
		currentSeat = seat;
		// Sitting does not happen here: the next Update sees a seat with isSeated false and calls
		// SitDown.
		sinceSit = 0f;
	}

	private void Update()
	{
		// Timers and seat handling pause entirely while no local player exists.
		if (!Player.localPlayer)
		{
			return;
		}
		sinceSit += Time.deltaTime;
		sinceLeftSeat += Time.deltaTime;
		// Being ragdolled forces an exit, as does pressing Interact while seated; GetOut returns
		// at once when no seat is assigned.
		if ((bool)hasControl && hasControl.hasControl && (isSeated && m_playerActions.Interact.WasPressed || ragdoll.isRagdoll))
		{
			Transform transform = null;
			if ((bool)currentSeat && (bool)currentSeat.exit)
			{
				transform = currentSeat.exit.transform;
			}
			GetOut(transform);
			Player.localPlayer.m_interactionHandler.getKeyDown = true;
		}
		if (!isSeated && (bool)currentSeat)
		{
			SitDown();
		}
	}

	private void LateUpdate()
	{
		if (isSeated)
		{
			body.transform.position = currentSeat.transform.position;
			body.transform.rotation = currentSeat.transform.rotation;
		}
	}

	private void SitDown()
	{
		if (isSeated)
		{
			return;
		}
		rigSettings.SetInterpolate(false);
		// Detaching Rigidbodies before moving Body keeps the ragdoll parts at their world pose
		// while Body snaps to the seat; reparenting afterwards makes them follow Body.
		rigidbodies.SetParent(null);
		body.position = currentSeat.transform.position;
		body.rotation = currentSeat.transform.rotation;
		rigidbodies.SetParent(body);
		currentSeat.Sit(base.transform);
		cameraMovement.ResetVehicleCamera();
		isSeated = true;
		player.m_weaponHandler.CurrentWeapon = player.m_weaponHandler.CurrentWeapon;
		anims.EnableStaticAnims();
		localPos = currentSeat.transform.InverseTransformPoint(body.position);
		localForward = currentSeat.transform.InverseTransformPoint(body.forward);
		localUp = currentSeat.transform.InverseTransformPoint(body.up);
		player.m_weaponHandler.ResetWeapons();
		// The MakeSure components below stay disabled until DoSharedGetOutStuff enables them
		// again.
		rigSettings.SetRigidbodyLayers(SetRigidbodySettings.Situation.Sitting);
		for (int i = 0; i < makeSures.Length; i++)
		{
			makeSures[i].enabled = false;
		}
	}

	public void GetOut(Transform ejectPosition, float multiplier = 1f, bool networkForce = false)
	{
		if (!currentSeat)
		{
			return;
		}
		// NetworkForceSit passes networkForce true, so that exit runs locally instead of sending
		// another request.
		if (m_NetworkPlayer != null && !networkForce)
		{
			m_NetworkPlayer.RequestSeat(currentSeat, SeatAction.GetOut);
			return;
		}
		player.m_weaponHandler.CurrentWeapon = player.m_weaponHandler.CurrentWeapon;
		if (currentSeat == null)
		{
			UnityEngine.Debug.LogError("Seat Is Null");
			return;
		}
		// The eject transform falls back from ejectPosition to the seat's exit and then to the
		// seat itself.
		Transform transform = (bool)ejectPosition ? ejectPosition : ((bool)currentSeat.exit ? currentSeat.exit.transform : currentSeat.transform);
		if ((bool)currentSeat.inheritVelocityFromRig)
		{
			// Fall strength grows with the rig's speed above 10: at 34 it is (34-10)/12 = 2, at 10
			// or below it is 0, and from 46 on it is capped at 3.
			float multiplier2 = Mathf.Clamp((currentSeat.inheritVelocityFromRig.velocity.magnitude - 10f) / 12f, 0f, 3f);
			for (int i = 0; i < m_rigidbodies.Count; i++)
			{
				// Only parts heavier than 5 get an impulse of 100 times multiplier along the eject
				// forward; lighter or destroyed entries are skipped.
				if (m_rigidbodies[i] != null && m_rigidbodies[i].mass > 5f)
				{
					m_rigidbodies[i].AddForce(transform.forward * 100f * multiplier, ForceMode.Impulse);
				}
			}
			GetComponent<RagdollHandler>().Fall(multiplier2, false);
		}
		DoSharedGetOutStuff();
	}

	/// <summary>
	/// Runs the shared exit directly, with no network request, impulse or fall.
	/// </summary>
	public void GetOut()
	{
		DoSharedGetOutStuff();
	}

	private void DoSharedGetOutStuff()
	{
		if (currentSeat != null)
		{
			currentSeat.LeaveSeat();
		}
		Transform transform = null;
		// The exit is read here, before currentSeat is cleared below, after which it can no longer
		// be reached.
		if ((bool)currentSeat && (bool)currentSeat.exit)
		{
			transform = currentSeat.exit.transform;
		}
		if ((bool)transform)
		{
			// Shifts the whole root by the hip-to-exit offset so the hip lands on the exit point;
			// with the hip at (2,1,0) and the exit at (5,1,0), the root moves 3 along x.
			base.transform.root.position += transform.position - hip.position;
		}
		currentSeat = null;
		isSeated = false;
		sinceLeftSeat = 0f;
		anims.DisableStaticAnims();
		rigSettings.SetInterpolate(true);
		// Weapons are reset only for a living player.
		if (!player.m_playerDeath.dead)
		{
			player.m_weaponHandler.ResetWeapons();
		}
		rigSettings.SetRigidbodyLayers(SetRigidbodySettings.Situation.Default);
		for (int i = 0; i < makeSures.Length; i++)
		{
			makeSures[i].enabled = true;
		}
	}

	private void SetSeatPose()
	{
		// Copies each marker pose under the seat, inactive ones included, onto the matching body
		// part; a seat lacking any marker throws.
		Transform transform = currentSeat.GetComponentInChildren<Head>(includeInactive: true).transform;
		head.transform.position = transform.position;
		head.transform.rotation = transform.rotation;
		Transform transform2 = currentSeat.GetComponentInChildren<Torso>(includeInactive: true).transform;
		torso.transform.position = transform2.position;
		torso.transform.rotation = transform2.rotation;
		Transform transform3 = currentSeat.GetComponentInChildren<ArmLeft>(includeInactive: true).transform;
		leftArm.transform.position = transform3.position;
		leftArm.transform.rotation = transform3.rotation;
		Transform transform4 = currentSeat.GetComponentInChildren<HandLeft>(includeInactive: true).transform;
		leftHand.transform.position = transform4.position;
		leftHand.transform.rotation = transform4.rotation;
		Transform transform5 = currentSeat.GetComponentInChildren<ArmRight>(includeInactive: true).transform;
		rightArm.transform.position = transform5.position;
		rightArm.transform.rotation = transform5.rotation;
		Transform transform6 = currentSeat.GetComponentInChildren<HandRight>(includeInactive: true).transform;
		rightHand.transform.position = transform6.position;
		rightHand.transform.rotation = transform6.rotation;
		Transform transform7 = currentSeat.GetComponentInChildren<Hip>(includeInactive: true).transform;
		hip.transform.position = transform7.position;
		hip.transform.rotation = transform7.rotation;
		Transform transform8 = currentSeat.GetComponentInChildren<LegLeft>(includeInactive: true).transform;
		leftLeg.transform.position = transform8.position;
		leftLeg.transform.rotation = transform8.rotation;
		Transform transform9 = currentSeat.GetComponentInChildren<KneeLeft>(includeInactive: true).transform;
		leftKnee.transform.position = transform9.position;
		leftKnee.transform.rotation = transform9.rotation;
		Transform transform10 = currentSeat.GetComponentInChildren<FootLeft>(includeInactive: true).transform;
		leftFoot.transform.position = transform10.position;
		leftFoot.transform.rotation = transform10.rotation;
		Transform transform11 = currentSeat.GetComponentInChildren<LegRight>(includeInactive: true).transform;
		rightLeg.transform.position = transform11.position;
		rightLeg.transform.rotation = transform11.rotation;
		Transform transform12 = currentSeat.GetComponentInChildren<KneeRight>(includeInactive: true).transform;
		rightKnee.transform.position = transform12.position;
		rightKnee.transform.rotation = transform12.rotation;
		Transform transform13 = currentSeat.GetComponentInChildren<FootRight>(includeInactive: true).transform;
		rightFoot.transform.position = transform13.position;
		rightFoot.transform.rotation = transform13.rotation;
	}

	public void NetworkForceSit(Seat s, SeatAction a)
	{
		if (a == SeatAction.GetIn)
		{
			// Sits at once rather than waiting for Update to notice the pending seat.
			currentSeat = s;
			SitDown();
		}
		else if (a == SeatAction.GetOut)
		{
			// Assigning the seat first gives GetOut a seat to leave, since it returns when
			// currentSeat is null.
			currentSeat = s;
			GetOut(null, 1f, networkForce: true);
			Player.localPlayer.m_interactionHandler.getKeyDown = true;
		}
	}
}
