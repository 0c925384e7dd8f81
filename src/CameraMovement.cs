/*
 * Positions the player camera rig each frame from body targets and blends the camera between
 * aim-down-sights and normal view. LateUpdate sets the field of view target and far clip, then
 * places the rig at the bobber target, at the truck seat before the drop, or pulled back and
 * lagging while skydiving. While seated the rig also follows the seat's rotation.
 * SetCameraPosition then eases the camera either onto the gun's ADS point plus a sway offset or
 * back to its resting position. FixedUpdate and Update run that sway as a damped spring driven by
 * weapon velocity.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour
{
	public PlayerCamera m_Camera;

	public Transform positionTarget;

	public Transform bobberTarget;

	public Transform pivot;

	public bool ADS;

	/// <summary>
	/// Recomputed each LateUpdate: the weapon's ADS value, replaced by the scope value when that is
	/// non-zero, or 90 when not aiming.
	/// </summary>
	public float ADSFOV = 90f;

	/// <summary>
	/// Camera position in the gun-ADS local space. It is tracked while not aiming, so aiming starts
	/// from the current view and eases onto the ADS point.
	/// </summary>
	private Vector3 cameraCurrentRelativeADSPosition = Vector3.zero;

	/// <summary>
	/// Sway spring state: velocity is updated in FixedUpdate, and the position is integrated per
	/// frame in Update and added to the ADS camera position.
	/// </summary>
	private Vector3 movementADSVelocity = Vector3.zero;

	private Vector3 ADSMovementPosition = Vector3.zero;

	public LayerMask m_truckMask;

	/// <summary>
	/// Captured from the camera's culling mask in Start.
	/// </summary>
	[HideInInspector]
	public LayerMask m_normalMask;

	private WeaponHandler weaponHandler;

	private Rigidbody hip;

	private HasControl hasControl;

	private Rigidbody torso;

	private Skydiving skydiving;

	private Sitting sitting;

	private Vector3 vehicleForward;

	private GodCam godCam;

	private TABG.RotateByMouseInput xRot;

	private TABG.MouseYLook yRot;

	private Vector3 skyDiveVelocity;

	private void Awake()
	{
		this.godCam = base.GetComponent<GodCam>();
		this.torso = base.transform.root.GetComponentInChildren<Torso>().GetComponent<Rigidbody>();
		this.weaponHandler = base.transform.GetComponentInParent<WeaponHandler>();
		this.hip = base.transform.root.GetComponentInChildren<Hip>().GetComponent<Rigidbody>();
		this.hasControl = base.transform.root.GetComponent<HasControl>();
		this.skydiving = base.transform.root.GetComponent<Skydiving>();
		this.sitting = base.transform.root.GetComponent<Sitting>();
		this.m_Camera = base.GetComponentInChildren<PlayerCamera>(true);
		this.yRot = base.GetComponentInChildren<TABG.MouseYLook>();
		this.xRot = base.GetComponentInChildren<TABG.RotateByMouseInput>();
	}

	private void Start()
	{
		if (this.m_Camera.cam)
		{
			this.m_normalMask = this.m_Camera.cam.cullingMask;
		}
	}

	private void LateUpdate()
	{
		if (this.ADS && this.weaponHandler.gunADS)
		{
			this.ADSFOV = this.weaponHandler.ADSFOV;
			if (this.weaponHandler.SCOPEADSFOV != 0f)
			{
				this.ADSFOV = this.weaponHandler.SCOPEADSFOV;
			}
		}
		else
		{
			this.ADSFOV = 90f;
		}
		// Far clip is written only when it differs from the render distance option.
		if (this.m_Camera && this.m_Camera.cam && this.m_Camera.cam.farClipPlane != (float)OptionsHolder.renderDistance)
		{
			this.m_Camera.cam.farClipPlane = (float)OptionsHolder.renderDistance;
		}
		Input.GetKeyDown(KeyCode.B);
		if (this.godCam.enabled)
		{
			return;
		}
		// Without control the rig just follows the bobber; the camera offset is still blended
		// while visual control remains.
		if (!this.hasControl.hasControl)
		{
			base.transform.position = this.bobberTarget.position;
			if (this.hasControl.hasVisualControl && !this.hasControl.hasControl)
			{
				this.SetCameraPosition();
			}
			return;
		}
		if (Dropper.Instance && Dropper.Instance.hasNotDropped)
		{
			// Before the drop the camera sits 0.6 above the truck seat and uses the truck culling
			// mask.
			this.pivot.localPosition = new Vector3(0f, 0f, -0f);
			base.transform.position = Dropper.Instance.PlayerSeat.transform.position + Vector3.up * 0.6f;
			this.m_Camera.cam.cullingMask = this.m_truckMask;
		}
		else if (this.skydiving.enabled)
		{
			this.pivot.localPosition = new Vector3(0f, 0f, -3f);
			// Skydiving moves the pivot 3 units back and offsets the rig against torso velocity,
			// e.g. falling at 50 puts it 2 units above the bobber.
			base.transform.position = this.bobberTarget.position - this.torso.velocity * 0.04f;
		}
		else
		{
			this.pivot.localPosition = Vector3.zero;
			base.transform.position = this.bobberTarget.position;
		}
		// While seated with a rig, rotation eases toward it at rate 10 and a flattened forward is
		// stored; after leaving the seat, the rig keeps easing toward that stored heading.
		if (this.sitting.isSeated && this.sitting.currentSeat.inheritVelocityFromRig)
		{
			base.transform.rotation = Quaternion.Lerp(base.transform.rotation, this.sitting.currentSeat.inheritVelocityFromRig.rotation, Time.deltaTime * 10f);
			this.vehicleForward = base.transform.forward;
			this.vehicleForward.y = 0f;
		}
		else if (this.vehicleForward != Vector3.zero)
		{
			base.transform.rotation = Quaternion.Lerp(base.transform.rotation, Quaternion.LookRotation(this.vehicleForward), Time.deltaTime * 10f);
		}
		this.SetCameraPosition();
	}

	public void ResetVehicleCamera()
	{
		// Needs a seat with a rig. The child keeps its forward unless the vehicle's up vector is
		// nearly horizontal (|up.y| < 0.3), in which case the vehicle's forward is used; the rig
		// snaps to the vehicle rotation.
		Vector3 forward = base.transform.GetChild(0).forward;
		if (Mathf.Abs(this.sitting.currentSeat.inheritVelocityFromRig.transform.up.y) < 0.3f)
		{
			forward = this.sitting.currentSeat.inheritVelocityFromRig.transform.forward;
		}
		base.transform.rotation = this.sitting.currentSeat.inheritVelocityFromRig.rotation;
		base.transform.GetChild(0).rotation = Quaternion.LookRotation(forward, base.transform.up);
	}

	private void SetCameraPosition()
	{
		if (this.ADS && this.weaponHandler.gunADS)
		{
			// The relative offset decays toward zero, pulling the camera onto the gun's ADS
			// transform, while the FOV eases toward the weapon's ADS value.
			this.cameraCurrentRelativeADSPosition = Vector3.Lerp(this.cameraCurrentRelativeADSPosition, Vector3.zero, Time.deltaTime * 20f);
			this.m_Camera.transform.position = this.weaponHandler.gunADS.TransformPoint(this.cameraCurrentRelativeADSPosition) + this.ADSMovementPosition;
			this.m_Camera.cam.fieldOfView = Mathf.Lerp(this.m_Camera.cam.fieldOfView, this.weaponHandler.ADSFOV, Time.deltaTime * 20f);
			return;
		}
		if (this.weaponHandler && this.weaponHandler.gunADS)
		{
			// Remembers where the camera sits relative to the ADS point, so the next aim blends
			// from here.
			this.cameraCurrentRelativeADSPosition = this.weaponHandler.gunADS.InverseTransformPoint(this.m_Camera.transform.position);
		}
		this.m_Camera.transform.localPosition = Vector3.Lerp(this.m_Camera.transform.localPosition, this.m_Camera.currentPos, Time.deltaTime * 20f);
		// FOV returns to the options value unless the camera reports being moved.
		if (!this.m_Camera.wasMoved)
		{
			this.m_Camera.cam.fieldOfView = Mathf.Lerp(this.m_Camera.cam.fieldOfView, (float)OptionsHolder.FOV, Time.deltaTime * 20f);
		}
	}

	private void FixedUpdate()
	{
		if (!this.hasControl.hasVisualControl && !this.hasControl.hasControl)
		{
			return;
		}
		if (this.weaponHandler && this.weaponHandler.rightWeapon)
		{
			if (this.weaponHandler.rightWeapon.rig == null)
			{
				this.weaponHandler.rightWeapon.rig = this.weaponHandler.rightWeapon.GetComponent<Rigidbody>();
			}
			// Drive equals weapon-minus-hip velocity times 0.01 plus weapon velocity times 0.005,
			// e.g. a weapon at 10 and a hip at 0 along x gives 0.15.
			Vector3 b = (this.weaponHandler.rightWeapon.rig.velocity - this.hip.velocity) * 0.01f + this.weaponHandler.rightWeapon.rig.velocity * 0.005f;
			// While the offset is below rest, the vertical drive is clamped to non-negative so the
			// sway is not pushed further down.
			if (this.ADSMovementPosition.y < 0f)
			{
				b.y = Mathf.Clamp(b.y, 0f, 99f);
			}
			this.movementADSVelocity += b * 1f;
			// Springs back toward zero with stiffness 4, then damps the velocity by 20% per fixed
			// step.
			this.movementADSVelocity += this.ADSMovementPosition * -4f;
			this.movementADSVelocity *= 0.8f;
		}
	}

	private void Update()
	{
		if (!this.hasControl.hasVisualControl && !this.hasControl.hasControl)
		{
			return;
		}
		this.ADSMovementPosition += this.movementADSVelocity * Time.deltaTime;
	}

	internal void SetADS(bool adsToSet)
	{
		if (this.weaponHandler.rightWeapon)
		{
			Gun component = this.weaponHandler.rightWeapon.GetComponent<Gun>();
			if (component)
			{
				// ADS events fire only on an actual state change; repeated calls with the same
				// value just reassign it.
				if (adsToSet && !this.ADS)
				{
					component.startADSEvent?.Invoke();
				}
				else if (!adsToSet && this.ADS)
				{
					component.stopADSEvent?.Invoke();
				}
			}
		}
		this.ADS = adsToSet;
	}
}
