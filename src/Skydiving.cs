/*
 * Drives a ragdoll player's free fall after a launch. Launch and Init turn off normal gravity and
 * input-driven animation and start the flight sound. FixedUpdate then steers and pulls the body
 * with accelerations built from the camera's look direction and the movement input. Land or
 * NetworkLand restores the normal components once ground contact is reported. The shared
 * movementDirection vector collects the launch push, steering and braking, and it decays every
 * physics step.
 */
using UnityEngine;
using Landfall.Network;

public class Skydiving : MonoBehaviour {
	public RigidbodyMovment[] rigs;
	/// <summary>
	/// Rigidbodies accelerated along movementDirection. The first entry's speed also sets the shake
	/// strength, so the array needs at least one entry while diving.
	/// </summary>
	public RigidbodyMovment[] rigsToMove;
	public RigidbodyMovment[] rigsToLift;
	private Torso m_Torso;

	private Rigidbody m_TorsoRigidBody;
	private StandingDataHandler standingData;
	private Transform mainCam;
	InputHandler inputHandler;
	Vector3 movementDirection;
	public AnimationCurve downwardsControlCurve;
	WobbleShake shake;
	PositionShake positionShake;
	Rigidbody legLeft;
	Rigidbody legRight;
	Rigidbody armLeft;
	Rigidbody armRight;
	public UnityEngine.PostProcessing.PostProcessingBehaviour uiCam;
	public UnityEngine.PostProcessing.PostProcessingProfile uiProf;
	public UnityEngine.PostProcessing.PostProcessingProfile uiProfSky;
	HasControl hasControl;
	FMODUnity.StudioEventEmitter swishSound;
	private Player2dSFX player2dSFX;
	public bool launchOnStart;
	/// <summary>
	/// Launch resets it and Update advances it. FixedUpdate ignores ground contact until it passes
	/// 0.34 seconds.
	/// </summary>
	public float timeSinceLaunch;
	public bool isOnTruck;
	public bool hasStarted;

	private RagdollHandler ragdoll;
	private Gravity m_Gravity;
	private SetAnimationByInput m_SetAnimationByInput;

	private AnimationHandler m_AnimationHandler;
	public float multiplier = 1f;
	public float gravityMultiplier = 1f;
	float breakMulti = 1f;
	public float torqueMultiplier = 1f;
	float counter = 1f;
	public float drag = 0.97f;
	PlayerCamera m_PlayerCamera;
	bool isSkydiving;
	NetworkPlayer m_NetworkPlayer;
	/// <summary>
	/// Init sets it, and NetworkLand does nothing until it is set.
	/// </summary>
	private bool hasInit;

	/// <summary>
	/// Starts a dive: enables this component, adds the launch direction times 100 to
	/// movementDirection, and resets the launch timer before Init swaps out the ground components.
	/// A zero forward vector starts the dive without the catapult sound.
	/// </summary>
	public void Launch(Vector3 forward) {
		isSkydiving = true;
		enabled = true;
		counter = 0;
		movementDirection += forward * 100f;
		isOnTruck = false;
		hasStarted = true;
		timeSinceLaunch = 0;
		if (forward != Vector3.zero) PlayLaunchSound();
		Init();
		// The NetworkPlayer is fetched and told about the dive only in a network match; otherwise
		// only NetworkLaunch fetches it.
		if(PhotonServerConnector.IsNetworkMatch){
			InitNetworkPlayer();
		}
	}

	void Awake() {
		InitReferences();
	}

	public void Start() {
	}

	private void Update() {
		timeSinceLaunch += Time.deltaTime;
	}

	private void OnEnable() {
	}

	void InitNetworkPlayer() {
		m_NetworkPlayer = GetComponent<NetworkPlayer>();
		if (m_NetworkPlayer){
			m_NetworkPlayer.StartSkydiving();
		}
	}

	void InitReferences() {
		standingData = GetComponent<StandingDataHandler>();
		ragdoll = GetComponent<RagdollHandler>();
		m_Torso = GetComponentInChildren<Torso>();
		m_TorsoRigidBody = m_Torso.GetComponent<Rigidbody>();
		if (!player2dSFX) {
			player2dSFX = GetComponentInChildren<Player2dSFX>();
		}

		// Searches inactive children too. Init, Land and NetworkLand call into this emitter
		// directly, so the player needs a FlightLoopTag child that carries a StudioEventEmitter.
		swishSound = GetComponentInChildren<FlightLoopTag>(true)?.GetComponent<FMODUnity.StudioEventEmitter>();
		hasControl = GetComponent<HasControl>();
		m_Gravity = GetComponent<Gravity>();
		m_SetAnimationByInput = GetComponent<SetAnimationByInput>();
		m_AnimationHandler = GetComponent<AnimationHandler>();
		shake = GetComponentInChildren<WobbleShake>(true);
		positionShake = GetComponentInChildren<PositionShake>();
		legLeft = GetComponentInChildren<KneeLeft>().GetComponent<Rigidbody>();
		legRight = GetComponentInChildren<KneeRight>().GetComponent<Rigidbody>();
		armLeft = GetComponentInChildren<HandLeft>().GetComponent<Rigidbody>();
		armRight = GetComponentInChildren<HandRight>().GetComponent<Rigidbody>();
		inputHandler = GetComponent<InputHandler>();

		// If no camera is found, mainCam stays unset and FixedUpdate skips all steering.
		m_PlayerCamera = transform.GetComponentInChildren<PlayerCamera>(true);
	}

	void PlayLaunchSound() {
		if (player2dSFX) {
			player2dSFX.PlayCatapult();
		}
	}
	/// <summary>
	/// Puts the player into flight mode: starts the looping swish sound, and disables the Gravity
	/// and SetAnimationByInput components that Land later turns back on.
	/// </summary>
	public void Init() {
		swishSound.gameObject.SetActive(true);
		swishSound.Play();
		m_Gravity.enabled = false;
		m_SetAnimationByInput.enabled = false;
		m_AnimationHandler.animationState = 0;



		if (m_PlayerCamera != null) {
			mainCam = m_PlayerCamera.transform;
		}

		if (hasControl.hasControl) {
			shake.AddShake(Random.onUnitSphere * 2f, 0.8f, Vector3.zero, 1);
		}
		hasInit = true;
	}

	private void FixedUpdate() {
		if (!hasStarted)
			return;

		// Ground contact within the last 0.3 seconds ends the dive, but only after 0.34 seconds of
		// flight, so contact at the launch spot cannot end it at once.
		if (standingData.sinceGrounded < 0.3f && timeSinceLaunch > 0.34f) {
			Land();
		}

		if (!isSkydiving)
			return;

		if (!mainCam)
			return;
		float grounded = standingData.sinceGrounded;
		// Time spent airborne, capped at 10, scales the torque and the downward pull. Just after
		// leaving the ground both are near zero; after 2.5 seconds they are 2.5 times their base.
		grounded = Mathf.Clamp(grounded, 0f, 10f);

		ragdoll.timeToFall = -2;
		// The curve is sampled at the downward part of the camera's forward vector: 0 when looking
		// level or up, 1 when looking straight down. The result weights the camera direction
		// against the movement input.
		float downwardsController = downwardsControlCurve.Evaluate(Mathf.Clamp(-mainCam.forward.y, 0f, 1f));
		float downwardsControllerInv = 1 - downwardsController;
		Vector3 flightDirection = (mainCam.forward * downwardsController + inputHandler.inputMovementDirection * downwardsControllerInv).normalized;
		// Upward parts are cut to zero, so steering can level out or dive but never climb.
		flightDirection.y = Mathf.Clamp(flightDirection.y, -99999f, 0);


		float shakeMulti = 1;
		// Holding Space brakes the dive. The downward pull drops to a quarter, the shake grows
		// fivefold, and each hand and knee is pulled toward a corner beside the torso, spreading
		// the limbs.
		if (Input.GetKey(KeyCode.Space) && hasControl.hasControl) {
			shakeMulti = 5f;
			breakMulti = 0.25f;
			movementDirection += Vector3.down * 0.15f;
			AddForceTowards(armLeft, m_TorsoRigidBody.transform.position + m_TorsoRigidBody.transform.up - m_TorsoRigidBody.transform.right);
			AddForceTowards(armRight, m_TorsoRigidBody.transform.position + m_TorsoRigidBody.transform.up + m_TorsoRigidBody.transform.right);
			AddForceTowards(legLeft, m_TorsoRigidBody.transform.position - m_TorsoRigidBody.transform.up - m_TorsoRigidBody.transform.right);
			AddForceTowards(legRight, m_TorsoRigidBody.transform.position - m_TorsoRigidBody.transform.up + m_TorsoRigidBody.transform.right);
		} else {
			shakeMulti = 1f;
			breakMulti = 1f;
			movementDirection += flightDirection;

		}
		// With drag 0.97, the launch push of 100 falls to about half after 23 steps. A constant
		// steering input u settles near 0.97u/0.03, about 32u.
		movementDirection *= drag;
		// Below the water height the vector is turned horizontal while keeping its length.
		if (m_TorsoRigidBody.transform.position.y < MapSettings.GetCurrentWaterHeight()) {
			movementDirection = new Vector3(movementDirection.x, 0f, movementDirection.z).normalized * movementDirection.magnitude;
		}
		foreach (RigidbodyMovment patch in rigsToMove) {
			patch.rig.AddForce(patch.force * movementDirection * 1.7f * multiplier, ForceMode.Acceleration);
		}
		foreach (RigidbodyMovment patch in rigsToLift) {
			patch.rig.AddForce(patch.force * Vector3.up * multiplier, ForceMode.Acceleration);
		}


		float backMulti = 1;
		if (inputHandler.isWalkingBackward) {
			backMulti = -1;
		}
		// The torque axis is the torso's forward vector crossed with the target, scaled by the
		// angle in degrees. A torso facing level gets 90 × torqueMultiplier × airborne time, and
		// this falls to zero as the torso lines up with the target.
		m_TorsoRigidBody.AddTorque(torqueMultiplier * grounded * (Vector3.Cross(m_TorsoRigidBody.transform.forward, backMulti * Vector3.down).normalized) * Vector3.Angle(m_TorsoRigidBody.transform.forward, backMulti * Vector3.down), ForceMode.Acceleration);
		float scale = 0.5f;
		// Perlin noise sampled at the torso position and shifted by 0.5 gives smooth jitter of
		// roughly -0.5 to 0.5 on each axis.
		Vector3 randMove = new Vector3(Mathf.PerlinNoise(m_TorsoRigidBody.transform.position.x * scale, m_TorsoRigidBody.transform.position.y * scale) - 0.5f, Mathf.PerlinNoise(m_TorsoRigidBody.transform.position.y * scale, m_TorsoRigidBody.transform.position.y * scale) - 0.5f, Mathf.PerlinNoise(m_TorsoRigidBody.transform.position.z * scale, m_TorsoRigidBody.transform.position.y * scale) - 0.5f);

		if(hasControl.hasControl) {
			// The shake grows with speed to the power 2.6. At speed 10 that factor is about 398,
			// which is then multiplied by 0.0002 and the frame time.
			shake.AddShakeWorld(randMove * shakeMulti * Mathf.Pow(rigsToMove[0].rig.velocity.magnitude, 2.6f) * Time.deltaTime * 0.001f * 0.2f,0.5f,Vector3.zero);
		}
		positionShake.AddShakeWorld(randMove * shakeMulti * Mathf.Pow(rigsToMove[0].rig.velocity.magnitude, 2.6f) * Time.deltaTime*0.001f * 0.2f, 0.5f,Vector3.zero);

		scale = 3f;
		
		foreach (RigidbodyMovment patch in rigs) {
			patch.rig.AddForce(patch.force * breakMulti * gravityMultiplier * grounded * -Vector3.up * multiplier, ForceMode.Acceleration);
			Vector3 randMovePatches = new Vector3(Mathf.PerlinNoise(patch.rig.transform.position.x * scale, patch.rig.transform.position.y * scale) - 0.5f, Mathf.PerlinNoise(patch.rig.transform.position.y * scale, patch.rig.transform.position.y * scale) - 0.5f, Mathf.PerlinNoise(patch.rig.transform.position.z * scale, patch.rig.transform.position.y * scale) - 0.5f);
			// The noise is sampled per rig at scale 3, so limbs jitter independently. This force
			// uses the default force mode, so its effect depends on each rig's mass.
			patch.rig.AddForce(patch.force * shakeMulti * breakMulti * gravityMultiplier * randMovePatches * 50f * multiplier);
		}
	}
	/// <summary>
	/// Ends a dive that was reported over the network and plays the landing effect at the given
	/// position. It does nothing before Init and nothing for the controlling player, whose own
	/// FixedUpdate calls Land.
	/// </summary>
	public void NetworkLand(Vector3 pos){
		if (!hasInit){
			return;
		}
		if (hasControl && hasControl.hasControl) {
			return;
		}
		enabled = false;
		isSkydiving = false;

		m_Gravity.enabled = true;
		m_SetAnimationByInput.enabled = true;

		if (swishSound.gameObject) {
			swishSound.gameObject.SetActive(false);
			swishSound.Stop();
		}
		ragdoll.Fall(0.5f, true);
		ParticlePlayer.PlayEffect(6, pos, Vector3.up);

		if (!hasControl.hasControl) {
			if (m_NetworkPlayer){
				m_NetworkPlayer.StopSkydiving();
			}
			return;
		}
	}

	/// <summary>
	/// Ragdolls the player for 0.5 seconds and disables this component, which stops FixedUpdate and
	/// the launch timer. Copies of other players only tell their NetworkPlayer to stop; the
	/// controlling player sends its torso position as the landing point.
	/// </summary>
	public  void Land() {
		ragdoll.Fall(0.5f, true);
		enabled = false;
		isSkydiving = false;

		m_Gravity.enabled = true;
		m_SetAnimationByInput.enabled = true;

		if (swishSound.gameObject) {
			swishSound.gameObject.SetActive(false);
			swishSound.Stop();
		}

		var TorsoPosition = m_Torso.transform.position;
		ParticlePlayer.PlayEffect(6, TorsoPosition, Vector3.up);

		if (!hasControl.hasControl) {
			if (m_NetworkPlayer){
				m_NetworkPlayer.StopSkydiving();
			}
			return;
		}
		
		if (m_NetworkPlayer){
			m_NetworkPlayer.SendSkydivingLand(TorsoPosition);
		}
	}



	/// <summary>
	/// Acceleration grows by 100 per unit of distance, so a limb 0.5 away is pulled at 50.
	/// </summary>
	void AddForceTowards(Rigidbody rig, Vector3 pos) {
		Vector3 dist = pos - rig.position;
		rig.AddForce(dist * 100f, ForceMode.Acceleration);
	}

	public void NetworkLaunch(Vector3 dir){
		Launch(dir);
		// Outside a network match Launch does not fetch the NetworkPlayer, so it is fetched here.
		if (m_NetworkPlayer == null) m_NetworkPlayer = GetComponent<NetworkPlayer>();
		m_NetworkPlayer.SendEffect(WeaponEffect.Skydiving);
	}
}
