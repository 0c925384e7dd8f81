/*
 * Steers a held object's rigidbody toward a target position and orientation with
 * proportional-derivative control, each channel keeping its previous error to get the rate of
 * change. DoPID is the entry point: a simplified player's item snaps via MovePosition, reloading
 * lowers the target, then force and the optional forward and up torques are applied. Update
 * weakens the response while collisionValue is high and smooths the frame time that DoSimulatedPID
 * uses to move the transform directly relative to a vehicle. The derivative terms divide by the
 * fixed step, so they assume one call per physics step.
 */
using UnityEngine;

public class PID : MonoBehaviour
{
	[HideInInspector]
	private Vector3 lastError = Vector3.zero;

	public float maxForce;

	public float proportionalGain;

	public float differentialGain;

	private Vector3 currentForce = Vector3.zero;

	public float maxTorque;

	public float proportionalGainTorque;

	public float differentialGainTorque;

	private Vector3 smoothYPos = Vector3.zero;

	private Vector3 lastErrorTorque = Vector3.zero;

	private Vector3 currentTorque = Vector3.zero;

	private Vector3 lastErrorTorqueUp = Vector3.zero;

	private Vector3 currentTorqueUp = Vector3.zero;

	private Rigidbody rig;

	private SetInertiaTension inertia;

	public Transform addForcePoint;

	private Transform forcePoint;

	private HoldableObject holdable;

	private Sitting sitting;

	private Gun gun;

	public float currentMultiplier = 1f;

	private Vector3 vel;

	private Vector3 lastPos;

	private float lerpedDeltaTime = 0.01f;

	private Vector3 forwardTorq;

	private Vector3 upTorq;

	private bool firstSiulation = true;

	private void Start()
	{
		rig = GetComponent<Rigidbody>();
		inertia = GetComponent<SetInertiaTension>();
		holdable = GetComponent<HoldableObject>();
		gun = GetComponent<Gun>();
	}

	private void Update()
	{
		if ((bool)inertia)
		{
			// collisionValue clamped to 0–0.5 leaves a multiplier of 0.5–1, e.g. 0.3 gives 0.7.
			currentMultiplier = 1f - Mathf.Clamp(inertia.collisionValue, 0f, 0.5f);
		}
		if (!holdable)
		{
			return;
		}
		if ((bool)holdable.holder)
		{
			if (!sitting)
			{
				sitting = holdable.holder.GetComponent<Sitting>();
			}
		}
		else if ((bool)sitting)
		{
			sitting = null;
		}
		// Moves at most 0.01 s per frame toward the real frame time, and only for holdable objects
		// because of the return above.
		lerpedDeltaTime = Mathf.MoveTowards(lerpedDeltaTime, Time.deltaTime, 0.01f);
	}

	public void DoPID(Vector3 targetPosition, Vector3 targetRotation, Vector3 targetRotationUp, float multiplier = 1f, bool reloadState = false)
	{
		if ((bool)holdable.m_player && holdable.m_player.isSimplified)
		{
			if (!holdable.m_player.m_playerDeath.dead)
			{
				rig.MovePosition(targetPosition);
				rig.MoveRotation(Quaternion.LookRotation(targetRotation, targetRotationUp));
			}
			return;
		}
		if ((bool)gun && gun.reloading || reloadState)
		{
			// Subtracting up from the unit facing and renormalizing tilts it down, so forward
			// (0,0,1) becomes about (0,-0.707,0.707).
			targetRotation = (targetRotation - Vector3.up * 1f).normalized;
			targetPosition -= Vector3.up * 0.5f;
		}
		AddForce(targetPosition, currentMultiplier * multiplier);
		// A zero proportional torque gain skips both torques even when the differential gain is
		// set.
		if (proportionalGainTorque != 0f)
		{
			AddTorque(targetRotation, currentMultiplier * multiplier);
			AddTorqueUp(targetRotationUp, currentMultiplier * multiplier);
		}
	}

	public void AddForce(Vector3 targetPosition, float multiplier = 1f)
	{
		if (rig == null)
		{
			rig = GetComponent<Rigidbody>();
		}
		forcePoint = ((addForcePoint == null) ? base.transform : addForcePoint);
		Vector3 error = targetPosition - forcePoint.position;
		// Error is measured in units of the object's scale, so 1 unit off at scale 2 counts as
		// 0.5.
		error /= base.transform.localScale.x;
		Vector3 errorDelta = (error - lastError) / Time.fixedDeltaTime;
		lastError = error;
		currentForce = error * proportionalGain + errorDelta * differentialGain;
		currentForce = Vector3.ClampMagnitude(currentForce, maxForce);
		if ((bool)addForcePoint)
		{
			// Fixed step times 60 gives a factor of 1 at a 60 Hz step and 1.2 at 0.02 s.
			rig.AddForceAtPosition(currentForce * Time.fixedDeltaTime * 60f * multiplier, addForcePoint.position, ForceMode.Acceleration);
		}
		else
		{
			rig.AddForce(currentForce * Time.fixedDeltaTime * 60f * multiplier, ForceMode.Acceleration);
		}
	}

	public void AddTorque(Vector3 targetRotation, float multiplier = 1f)
	{
		// The angle factor saturates at 3 degrees, leaving the cross product's sine to carry
		// larger errors.
		Vector3 error = Mathf.Clamp(Vector3.Angle(targetRotation, base.transform.forward), 0f, 3f) * Vector3.Cross(targetRotation, base.transform.forward);
		if (base.transform.root.localScale.x > 1f)
		{
			error *= base.transform.root.localScale.x;
		}
		Vector3 errorDelta = (error - lastErrorTorque) / Time.fixedDeltaTime;
		lastErrorTorque = error;
		if (base.transform.root.localScale.x > 1f)
		{
			// For scale above 1 the derivative is scaled by the mean of 1 and the scale, e.g. 2
			// for scale 3, on top of the scaled error.
			errorDelta *= (1f + base.transform.root.localScale.x) * 0.5f;
		}
		currentTorque = error * proportionalGainTorque + errorDelta * differentialGainTorque;
		currentTorque = Vector3.ClampMagnitude(currentTorque, maxTorque);
		// Cross(target, forward) turns target toward forward, so the negated torque turns forward
		// toward target.
		rig.AddTorque(-currentTorque * Time.fixedDeltaTime * 60f * multiplier, ForceMode.Acceleration);
	}

	public void AddTorqueUp(Vector3 targetRotation, float multiplier = 1f)
	{
		Vector3 error = Mathf.Clamp(Vector3.Angle(targetRotation, base.transform.up), 0f, 3f) * Vector3.Cross(targetRotation, base.transform.up);
		if (base.transform.root.localScale.x > 1f)
		{
			error *= base.transform.root.localScale.x;
		}
		Vector3 errorDelta = (error - lastErrorTorqueUp) / Time.fixedDeltaTime;
		lastErrorTorqueUp = error;
		if (base.transform.root.localScale.x > 1f)
		{
			errorDelta *= (1f + base.transform.root.localScale.x) * 0.5f;
		}
		currentTorqueUp = error * proportionalGainTorque + errorDelta * differentialGainTorque;
		currentTorqueUp = Vector3.ClampMagnitude(currentTorqueUp, maxTorque);
		rig.AddTorque(-currentTorqueUp * Time.fixedDeltaTime * 60f * multiplier, ForceMode.Acceleration);
	}

	public void DoSimulatedPID(Vector3 targetPosition, Vector3 targetRotation, Vector3 targetRotationUp, float multiplier = 1f, bool reloadState = false, Rigidbody vehicleRig = null, Player player = null)
	{
		// The clamp keeps a slow frame from moving the object by more than 0.03 s worth.
		float deltaTime = Mathf.Clamp(lerpedDeltaTime, 0f, 0.03f);
		if ((bool)gun && gun.reloading || reloadState)
		{
			targetRotation = (targetRotation - Vector3.up * 1f).normalized;
			targetPosition -= Vector3.up * 0.5f;
		}
		float acceleration = 0.6f;
		// The anchor sits 60% of the way from the vehicle to the target.
		Vector3 anchorPosition = Vector3.Lerp(vehicleRig.transform.position, targetPosition, acceleration);
		// The first call snaps the rotation to the target, tilted down, and seeds lastPos so the
		// first anchor delta is zero.
		if (firstSiulation)
		{
			base.transform.rotation = Quaternion.LookRotation(targetRotation - Vector3.up * 0.5f, targetRotationUp);
			lastPos = anchorPosition;
			firstSiulation = false;
		}
		Vector3 anchorDelta = anchorPosition - lastPos;
		// Carrying the transform by the anchor's motion keeps it riding along with the vehicle,
		// and a quarter of that motion also feeds velocity.
		base.transform.position += anchorDelta;
		lastPos = anchorPosition;
		vel += anchorDelta * 0.25f;
		vel = FRILerp.Lerp(vel, (targetPosition - base.transform.position) * 15f, 20f, true);
		base.transform.position += vel * deltaTime;
		// The angle in degrees is applied along the normalized axis, so parallel vectors give a
		// zero axis and no turn.
		Vector3 forwardError = Vector3.Angle(base.transform.forward, targetRotation) * Vector3.Cross(base.transform.forward, targetRotation).normalized;
		forwardTorq = FRILerp.Lerp(forwardTorq, forwardError * 20f, 40f, true) * 1f;
		Vector3 upError = Vector3.Angle(base.transform.up, targetRotationUp) * Vector3.Cross(base.transform.up, targetRotationUp).normalized;
		upTorq = FRILerp.Lerp(upTorq, upError * 10f, 35f, true) * 1f;
		base.transform.Rotate((forwardTorq + upTorq) * deltaTime, Space.World);
	}
}
