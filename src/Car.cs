/*
 * Drives a physics vehicle made of several rigidbodies and keeps it in step with other players in
 * network matches. Awake gathers the child rigidbodies, seats, wheels and handlers. FixedUpdate
 * turns the input direction and the number of grounded wheels into push, steering, lean, drag and
 * heading forces on mainRig, then sets engine and skid sounds. In a network match, Update either
 * records the local pose (when the local player drives) or eases the car toward the last pose
 * received by NetworkUpdate, and freezes every rigidbody as kinematic once messages stop. Start
 * must follow Awake because it stores each rigidbody's pose relative to mainRig, which ResetCar
 * restores.
 */
using System;
using System.Collections;
using UnityEngine;
using Landfall.Network;
public class Car : MonoBehaviour
{
	public bool DONT_DELETE_ME
	{
		get
		{
			return this.m_DontDeleteMe;
		}
	}
	private void Awake()
	{
		this.allRigs = base.GetComponentsInChildren<Rigidbody>();
		this.seats = base.GetComponentsInChildren<Seat>();
		this.wheels = base.GetComponentsInChildren<Wheel>();
		this.input = base.GetComponent<GenericInputHandler>();
		this.sounds = base.GetComponent<VehicleSoundHandler>();
		this.shake = base.transform.root.GetComponentInChildren<WobbleShake>();
		// Wheel colliders are taken from the parent of the first Wheel found, so the car needs at
		// least one Wheel child or this line throws.
		Transform parent = base.GetComponentInChildren<Wheel>().transform.parent;
		this.wheelColliders = parent.GetComponentsInChildren<Collider>();
		// If several seats have an input handler, the last one becomes the driver seat.
		for (int i = 0; i < this.seats.Length; i++)
		{
			if (this.seats[i].inputHandler)
			{
				this.driverSeat = this.seats[i];
			}
		}
	}
	public void Die()
	{
		// Disabling the component stops FixedUpdate's forces, and clearing each sharedMaterial
		// returns the colliders to the default physic material.
		base.enabled = false;
		Collider[] componentsInChildren = base.GetComponentsInChildren<Collider>();
		foreach (Collider collider in componentsInChildren)
		{
			collider.sharedMaterial = null;
		}
	}
	private void FixedUpdate()
	{
		if (this.isFrozen && this.sounds)
		{
			this.sounds.stopBrake();
			this.sounds.StopDrive();
			this.sounds.StopSkid();
		}
		// sinceGrounded is updated further down, so this test uses the previous step's value;
		// after 0.1 s with no wheel grounded, mainRig gets an upward acceleration of antiGrav each
		// step.
		if (this.sinceGrounded > 0.1f)
		{
			this.mainRig.AddForce(Vector3.up * this.antiGrav, ForceMode.Acceleration);
		}
		float y = 0f;
		y = this.input.inputDirection.z;
		float num = 0f;
		num = this.input.inputDirection.x;
		// Reset every step and set only when the local player's root matches the driver occupant's
		// root; Update relies on it to choose between recording the pose and following the
		// received one.
		this.isSimulatedByMe = false;
		if (this.driverSeat.occupant && this.driverSeat.occupant)
		{
			if (this.sounds)
			{
				this.sounds.Drive();
			}
			if (Player.localPlayer && Player.localPlayer.transform.root == this.driverSeat.occupant.transform.root)
			{
				this.isSimulatedByMe = true;
			}
		}
		// num2 is -1 while mainRig moves backward in its own space, so the angles below compare
		// velocity with the direction the car is actually travelling.
		float num2 = 1f;
		if (this.mainRig.transform.InverseTransformDirection(this.mainRig.velocity).z < 0f)
		{
			num2 = -1f;
		}
		this.forwardVector = this.mainRig.transform.forward * y;
		// num3 (clamped 10 to 90 degrees) feeds the side-drag curve, and num4 (clamped 1 to 90)
		// feeds the skid test.
		float num3 = Mathf.Clamp(Vector3.Angle(this.mainRig.velocity, this.forwardVector * num2), 10f, 90f);
		float num4 = Mathf.Clamp(Vector3.Angle(this.mainRig.velocity, this.forwardVector * num2), 1f, 90f);
		// Steering is scaled by forward speed plus throttle. For example, a local forward speed of
		// 1 with no throttle gives 0.5, so steering is halved, while reversing at 4 gives -1 and
		// flips the turn direction.
		float num5 = Mathf.Clamp(this.mainRig.transform.InverseTransformDirection(this.mainRig.velocity).z * 0.5f + y * 3f, -1f, 1f);
		num *= num5;
		this.groundMultiplier = 0f;
		// The ground multiplier is the fraction of wheels grounded within 0.1 s; for example, 3 of
		// 4 wheels gives 0.75.
		for (int i = 0; i < this.wheels.Length; i++)
		{
			if (this.wheels[i].sinceGrounded < 0.1f)
			{
				this.groundMultiplier += 1f / (float)this.wheels.Length;
			}
		}
		if (this.groundMultiplier == 0f)
		{
			this.sinceGrounded += Time.deltaTime;
		}
		else
		{
			this.sinceGrounded = 0f;
		}
		if (this.groundMultiplier > 0f)
		{
			this.mainRig.angularVelocity *= 0.98f;
		}
		float num6 = 0f;
		Wheel[] array = this.wheels;
		for (int j = 0; j < array.Length; j++)
		{
			Wheel wheel = array[j];
			// Collider.material returns a per-collider instance. Active wheels lose all friction
			// when throttle plus 0.05 × speed exceeds 0.5 in magnitude (for example, no throttle
			// at 12 m/s gives 0.6), and otherwise get 0.2.
			if (!wheel.isActive)
			{
				wheel.collider.material.dynamicFriction = 1f;
			}
			else
			{
				if (Mathf.Abs(y + this.mainRig.velocity.magnitude * 0.05f) > 0.5f)
				{
					wheel.collider.material.dynamicFriction = 0f;
				}
				else
				{
					wheel.collider.material.dynamicFriction = 0.2f;
				}
			}
			// These forces and drags run once per active wheel, so their total grows with the
			// number of active wheels.
			if (wheel.isActive)
			{
				this.mainRig.AddTorque(this.mainRig.transform.forward * num * this.lean, ForceMode.Acceleration);
				this.mainRig.AddForce(this.mainRig.transform.forward * (y * this.helpPerY.Evaluate(this.forwardVector.y)) * this.baseForce, ForceMode.Acceleration);
				num6 += wheel.groundAmount;
				this.mainRig.AddTorque(this.mainRig.transform.up * num * this.turningVelocityCurve.Evaluate(this.mainRig.velocity.magnitude) * this.baseTorque, ForceMode.Acceleration);
				// func keeps a vector's direction but raises its length to the exponent, so an
				// exponent of 1 gives linear drag and 2 gives quadratic drag.
				Func<Vector3, float, Vector3> func = (Vector3 vel, float exp) => vel.normalized * Mathf.Pow(vel.magnitude, exp);
				Vector3 vector = this.mainRig.transform.right;
				// vector3 is the velocity component along transform.right. Only this sideways part
				// gets sideDrag plus the angle-based extra, and the rest is added back unchanged.
				Vector3 vector2 = Vector3.ProjectOnPlane(this.mainRig.velocity, vector);
				Vector3 vector3 = this.mainRig.velocity - vector2;
				Vector3 vector4 = func(vector3, this.sideDragExponent);
				vector3 -= vector4 * Time.fixedDeltaTime * (this.sideDrag + this.additionalSideDragPerAngle.Evaluate(num3));
				this.mainRig.velocity = vector2 + vector3;
				Vector3 vector5 = func(this.mainRig.velocity, this.flatDragExponent);
				this.mainRig.velocity -= vector5 * Time.fixedDeltaTime * this.flatDrag;
				this.mainRig.velocity -= this.mainRig.velocity * this.flatFlatDrag * Time.fixedDeltaTime;
				this.mainRig.angularVelocity -= this.mainRig.angularVelocity * Time.fixedDeltaTime * this.flatAngularDrag;
			}
		}
		// The target heading is the velocity with its vertical part clamped to -0.7 to 1. The
		// torque axis is the cross product, and its strength is the angle in degrees times
		// followVel.
		Vector3 forward = this.mainRig.velocity;
		forward.y = Mathf.Clamp(forward.y, -0.7f, 1f);
		forward = forward.normalized;
		this.mainRig.AddTorque(Vector3.Cross(forward, this.mainRig.transform.forward).normalized * Vector3.Angle(forward, this.mainRig.transform.forward) * this.followVel, ForceMode.Acceleration);
		// Everything below only drives sounds, so a car without a VehicleSoundHandler stops here.
		if (!this.sounds)
		{
			return;
		}
		if (this.driverSeat.occupant)
		{
			this.sounds.Drive();
		}
		else
		{
			this.sounds.StopDrive();
		}
		// Volume reaches 1 at about 33.3 m/s, and pitch ranges from 0.2 to 1.2. The volume rises
		// at once but falls smoothly through the Lerp.
		float num7 = Mathf.Clamp(this.mainRig.velocity.magnitude * 0.03f, 0f, 1f);
		this.drivePitch = Mathf.Clamp(this.mainRig.velocity.magnitude * 0.03f, 0.2f, 1.2f);
		this.driveVolume = Mathf.Lerp(this.driveVolume, num7, Time.fixedDeltaTime * 3f);
		if (num7 > this.driveVolume)
		{
			this.driveVolume = num7;
		}
		// A skid needs angle × SkidMultiplier × groundMultiplier × a speed factor (full at 10 m/s)
		// above 15. For example, a 30° slide on all wheels at 20 m/s gives 30. Skid volume is the
		// angle × SkidVolMultiplier × summed groundAmount, clamped to 1.
		if (num4 * this.SkidMultiplier * this.groundMultiplier * Mathf.Clamp(this.mainRig.velocity.magnitude * 0.1f, 0f, 1f) > 15f)
		{
			float num8 = num4 * this.SkidVolMultiplier * num6;
			num8 = Mathf.Clamp(num8, 0f, 1f);
			this.sounds.SetSkidVolume(num8);
			this.sounds.Skid();
		}
		else
		{
			this.sounds.StopSkid();
		}
		if (this.input.pressedH)
		{
			this.sounds.Honk();
		}
	}
	public void RemoveColliders()
	{
		// The drowned flag makes this run once, and later calls leave the colliders as they are.
		if (this.drowned)
		{
			return;
		}
		this.drowned = true;
		Collider[] componentsInChildren = base.GetComponentsInChildren<Collider>();
		foreach (Collider collider in componentsInChildren)
		{
			collider.enabled = false;
		}
	}
	private void OnDisable()
	{
		// Stops looping sounds whenever the component is disabled, which includes Die.
		if (!this.sounds)
		{
			return;
		}
		this.sounds.stopBrake();
		this.sounds.StopDrive();
		this.sounds.StopSkid();
	}
	[SerializeField]
	private bool m_DontDeleteMe;
	public float rigHelp = 0.1f;
	public float sideDragExponent = 1f;
	public AnimationCurve turningVelocityCurve = AnimationCurve.Constant(0f, 1f, 1f);
	public float antiGrav = 10f;
	public float followVel = 10f;
	public float lean;
	private WobbleShake shake;
	public float baseForce;
	public float baseTorque;
	public float sideDrag;
	public AnimationCurve additionalSideDragPerAngle;
	public AnimationCurve helpPerY;
	public float flatDrag;
	public float flatFlatDrag;
	public float flatDragExponent;
	public float flatAngularDrag;
	public Rigidbody mainRig;
	[HideInInspector]
	public float drivePitch = 0.5f;
	private Rigidbody[] allRigs;
	public GenericInputHandler input;
	private Collider[] wheelColliders;
	/// <summary>
	/// Seconds since any wheel counted as grounded; reset to 0 in any step with a grounded wheel.
	/// </summary>
	private float sinceGrounded;
	private Wheel[] wheels;
	private VehicleSoundHandler sounds;
	private Seat[] seats;
	[HideInInspector]
	public float driveVolume;
	private bool drowned;
	[HideInInspector]
	public bool isSimulatedByMe;
	[HideInInspector]
	public float groundMultiplier = 1f;
	public float SkidMultiplier = 1f;
	public float SkidVolMultiplier = 5f;
	private Vector3 forwardVector;
	/// <summary>
	/// Poses recorded in Start relative to mainRig, indexed in the same order as allRigs.
	/// </summary>
	private Vector3[] defaultRelativePos;
	private Vector3[] defaultRelativeForward;
	private Vector3[] defaultRelativeUp;
	/// <summary>
	/// Static, so it is shared by every car, and the last Start to run decides it: 1e10 seconds
	/// offline (effectively never) or 10 seconds online.
	/// </summary>
	private static float FREEZE_AFTER = 10f;
	public Seat driverSeat { get; private set; }
	private bool m_NetworkDrifting;
	private bool m_NetworkHonking;
	private Vector3 recievedPosition;
	private Quaternion recievedRotation;
	/// <summary>
	/// Time.time of the last NetworkUpdate, or of the last frame this client simulated the car;
	/// CheckForFreeze measures from it.
	/// </summary>
	private float m_LastMessage;
	private bool m_SendingTempUpdates;
	private Coroutine m_TempUpdates;
	private int m_NetworkIndex;
	public bool isFrozen;
	private void Update()
	{
		if (!PhotonServerConnector.IsNetworkMatch)
		{
			return;
		}
		// While this client drives, the received pose mirrors the current pose, so following a
		// remote pose later starts without a jump.
		if (this.isSimulatedByMe)
		{
			this.UnFreeze();
			this.recievedPosition = mainRig.transform.position;
			this.recievedRotation = mainRig.transform.rotation;
			this.m_LastMessage = Time.time;
		}
		else
		{
			// During temporary ownership the car simulates locally, and the received pose only
			// tracks it.
			if (this.m_SendingTempUpdates)
			{
				this.recievedPosition = mainRig.transform.position;
				this.recievedRotation = mainRig.transform.rotation;
				return;
			}
			this.CheckForFreeze();
			// Vector3.zero means no pose has been received yet. At 60 fps the Lerp factors move
			// about 8% of the way to the target position each frame.
			if (this.recievedPosition != Vector3.zero)
			{
				this.MoveCar(Vector3.Lerp(mainRig.transform.position, this.recievedPosition, Time.deltaTime * 5f), Quaternion.Lerp(mainRig.transform.rotation, this.recievedRotation, Time.deltaTime * 4f));
				// A vertical gap of more than 10 units restores the default layout, zeroes
				// velocities and snaps straight to the received pose.
				if (Mathf.Abs(mainRig.transform.position.y - this.recievedPosition.y) > 10f)
				{
					this.ResetCar();
					this.MoveCar(this.recievedPosition, this.recievedRotation);
				}
			}
		}
	}
	private void CheckForFreeze()
	{
		if (Time.time - this.m_LastMessage > Car.FREEZE_AFTER)
		{
			this.Freeze();
		}
	}
	private void Start()
	{
		if (!PhotonServerConnector.IsNetworkMatch)
		{
			FREEZE_AFTER = 1E+10f;
		}
		else
		{
			FREEZE_AFTER = 10f;
		}
		this.defaultRelativePos = new Vector3[this.allRigs.Length];
		this.defaultRelativeForward = new Vector3[this.allRigs.Length];
		this.defaultRelativeUp = new Vector3[this.allRigs.Length];
		for (int i = 0; i < this.allRigs.Length; i++)
		{
			this.defaultRelativePos[i] = mainRig.transform.InverseTransformPoint(this.allRigs[i].transform.position);
			this.defaultRelativeForward[i] = mainRig.transform.InverseTransformDirection(this.allRigs[i].transform.forward);
			this.defaultRelativeUp[i] = mainRig.transform.InverseTransformDirection(this.allRigs[i].transform.up);
		}
	}
	private void ResetCar()
	{
		for (int i = 0; i < this.allRigs.Length; i++)
		{
			// The default relative poses are placed around mainRig's current transform, and
			// multiplying by zero clears all linear and angular velocity.
			this.allRigs[i].transform.position = mainRig.transform.TransformPoint(this.defaultRelativePos[i]);
			this.allRigs[i].transform.rotation = Quaternion.LookRotation(mainRig.transform.TransformDirection(this.defaultRelativeForward[i]), mainRig.transform.TransformDirection(this.defaultRelativeUp[i]));
			Rigidbody rigidbody = this.allRigs[i];
			rigidbody.velocity *= 0f;
			Rigidbody rigidbody2 = this.allRigs[i];
			rigidbody2.angularVelocity *= 0f;
		}
	}
	private void MoveCar(Vector3 carPos, Quaternion carRot)
	{
		// Each rigidbody's current pose relative to mainRig is recorded before mainRig moves, then
		// reapplied, so the assembly moves as one without resetting its arrangement.
		Vector3[] array = new Vector3[this.allRigs.Length];
		Vector3[] array2 = new Vector3[this.allRigs.Length];
		Vector3[] array3 = new Vector3[this.allRigs.Length];
		for (int i = 0; i < this.allRigs.Length; i++)
		{
			array[i] = mainRig.transform.InverseTransformPoint(this.allRigs[i].transform.position);
			array2[i] = mainRig.transform.InverseTransformDirection(this.allRigs[i].transform.forward);
			array3[i] = mainRig.transform.InverseTransformDirection(this.allRigs[i].transform.up);
		}
		mainRig.transform.position = carPos;
		mainRig.transform.rotation = carRot;
		for (int j = 0; j < this.allRigs.Length; j++)
		{
			this.allRigs[j].transform.position = mainRig.transform.TransformPoint(array[j]);
			this.allRigs[j].transform.rotation = Quaternion.LookRotation(mainRig.transform.TransformDirection(array2[j]), mainRig.transform.TransformDirection(array3[j]));
		}
	}
	public void NetworkUpdate(Vector3 carPos, Quaternion carRot, Vector3 carInput, CarDrivingState state)
	{
		if (mainRig.isKinematic)
		{
			this.UnFreeze();
		}
		// The remote driver's input is written into the input handler, so FixedUpdate applies it
		// as if it were local.
		this.input.inputDirection = carInput;
		this.recievedPosition = carPos;
		this.recievedRotation = carRot;
		// The horn sounds only when the honk flag turns on, not on every message while it stays
		// set.
		if ((state & CarDrivingState.Honking) == CarDrivingState.Honking)
		{
			if (!this.m_NetworkHonking && this.sounds)
			{
				this.sounds.Honk();
			}
			this.m_NetworkHonking = true;
		}
		else
		{
			this.m_NetworkHonking = false;
		}
		if ((state & CarDrivingState.TokyoDrift) == CarDrivingState.TokyoDrift)
		{
			this.m_NetworkDrifting = true;
		}
		else
		{
			this.m_NetworkDrifting = false;
		}
		this.input.space = this.m_NetworkDrifting;
		this.m_LastMessage = Time.time;
	}
	/// <summary>
	/// Finds the first child Damagable whose name matches carPartName, ignoring case, initialises
	/// it and returns it; returns null if none matches.
	/// </summary>
	public Damagable ApplyNetworkDamagable(byte carPartIndex, float carPartHealth, string carPartName, int carIndex, Action<int, byte, float> onDamage)
	{
		Damagable[] componentsInChildren = base.GetComponentsInChildren<Damagable>();
		foreach (Damagable damagable in componentsInChildren)
		{
			if (damagable.name.ToLower() == carPartName.ToLower())
			{
				damagable.NetworkInit(carPartIndex, carPartHealth, carIndex, onDamage);
				return damagable;
			}
		}
		return null;
	}
	public void LocalDrive()
	{
		// Taking over as driver cancels any temporary-ownership sends before unfreezing.
		if (this.m_TempUpdates != null)
		{
			base.StopCoroutine(this.m_TempUpdates);
			this.m_SendingTempUpdates = false;
		}
		this.UnFreeze();
	}
	public void AssignLocalTemporaryOwner(PhotonServerHandler networkHandler, float t)
	{
		// 5 sends per second gives a 0.2 s interval; a running send coroutine is replaced.
		int num = 5;
		float sendRate = 1f / (float)num;
		if (this.m_TempUpdates != null)
		{
			base.StopCoroutine(this.m_TempUpdates);
		}
		this.m_TempUpdates = base.StartCoroutine(this.SendTempCarUpdates(networkHandler, t, sendRate));
	}
	private IEnumerator SendTempCarUpdates(PhotonServerHandler networkHandler, float totalTime, float sendRate)
	{
		this.isSimulatedByMe = false;
		this.m_SendingTempUpdates = true;
		float timer = 0f;
		float tickTimer = 0f;
		// Unscaled time keeps the send rate independent of timeScale. tickTimer is reset to 0
		// rather than reduced, so intervals are at least 0.2 s.
		while (timer < totalTime)
		{
			timer += Time.unscaledDeltaTime;
			tickTimer += Time.unscaledDeltaTime;
			if (tickTimer >= sendRate)
			{
				Vector3 carPos = this.mainRig.position;
				Quaternion carRot = this.mainRig.rotation;
				networkHandler.SendCarTempUpdate(carPos, carRot, this.m_NetworkIndex);
				tickTimer = 0f;
			}
			yield return null;
		}
		this.m_SendingTempUpdates = false;
		// When the time runs out, the car freezes unless the local player became the driver
		// meanwhile.
		if (!this.isSimulatedByMe)
		{
			this.Freeze();
		}
		yield break;
	}
	public void AssignIndex(int carIndex)
	{
		this.m_NetworkIndex = carIndex;
	}
	public void UnFreeze()
	{
		// mainRig's kinematic state is the single gate for UnFreeze and Freeze, and both then
		// change every rigidbody in allRigs.
		if (!this.mainRig.isKinematic)
		{
			return;
		}
		Debug.Log("UnFreezing Car");
		for (int i = 0; i < this.allRigs.Length; i++)
		{
			this.allRigs[i].isKinematic = false;
		}
		this.isFrozen = false;
	}
	public void Freeze()
	{
		if (mainRig.isKinematic)
		{
			return;
		}
		for (int i = 0; i < this.allRigs.Length; i++)
		{
			this.allRigs[i].isKinematic = true;
		}
		this.isFrozen = true;
	}
}
