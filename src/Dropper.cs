/*
 * Flies the drop vehicle in a straight line across the map and lets the local player jump out.
 * Offline, Start picks a random path offset by the white ring's centre and seats the player; in
 * network matches ClientInit supplies the path and a drop-request callback, and SyncProgress can
 * overwrite progress. LateUpdate places dropperObject along the path at progress, which rises by
 * 1/totalFlyingTime per second while flying. Offline, pressing Interact jumps directly; online it
 * only sends the camera direction through the callback, and ClientDropped later performs the exit.
 */
using System;
using System.Collections;
using TABGInput;
using UnityEngine;

public class Dropper : MonoBehaviour
{
	/// <summary>
	/// Seconds needed to cover the whole path. progress is not clamped, so after 45 seconds the
	/// vehicle keeps moving along the same line beyond endPos.
	/// </summary>
	private float totalFlyingTime = 45f;

	private float m_Tick;

	/// <summary>
	/// Set true when the local player is seated, and cleared when that player jumps.
	/// </summary>
	public bool hasNotDropped;

	[HideInInspector]
	public Transform dropperObject;

	private Vector3 startPos;

	private Vector3 endPos;

	private float progress;

	private bool isFlying;

	private Vector3 pathToTravel;

	private Vector3 velocity;

	/// <summary>
	/// hasDropped stops further input and repeat ClientDropped calls; hasJumped separately makes
	/// Jump run once, because both the offline and the online path call it.
	/// </summary>
	private bool hasDropped;

	private bool hasJumped;

	/// <summary>
	/// The callback is added with +=, so each ClientInit call adds another handler.
	/// </summary>
	private Action<Vector3> m_RequestDropAction;

	private const float SEND_INTERVAL = 1f;

	private float m_LastSentTime;

	public static Dropper Instance;

	public Seat PlayerSeat { get; private set; }

	public Vector3 StartPosition => startPos;

	public Vector3 EndPosition => endPos;

	public float TimeAlive { get; private set; }

	private void Awake()
	{
		Instance = this;
		dropperObject = base.transform.GetChild(0);
		PlayerSeat = GetComponentInChildren<Seat>();
	}

	private void Start()
	{
		if (!Landfall.Network.PhotonServerConnector.IsNetworkMatch)
		{
			StartFlying();
			// StartFlying has already filled startPos and endPos, so ClientSet reuses them here.
			ClientSet(startPos, endPos);
		}
	}

	/// <summary>
	/// Places and orients the vehicle at the path start, then prepares the local player: seat
	/// assignment, a freeze visual effect, camera pivots turned toward the flight direction, and
	/// the Skydiving on-truck flag.
	/// </summary>
	private void ClientSet(Vector3 start, Vector3 end)
	{
		startPos = start;
		endPos = end;
		pathToTravel = endPos - startPos;
		dropperObject.position = startPos;
		dropperObject.transform.rotation = Quaternion.LookRotation(pathToTravel);
		if ((bool)Player.localPlayer)
		{
			Player.localPlayer.transform.root.GetComponent<Sitting>().currentSeat = PlayerSeat;
			Player.localPlayer.GetComponentInChildren<VisualEffects>().AddVisualEffect(EffectSetting.Freeze, 1f, 10f);
			Player.localPlayer.GetComponentInChildren<CameraMovement>().transform.GetChild(0).rotation = Quaternion.LookRotation(pathToTravel);
			Player.localPlayer.GetComponentInChildren<CameraMovement>().transform.GetChild(0).GetChild(0)
				.rotation = Quaternion.LookRotation(pathToTravel);
			Player.localPlayer.GetComponent<Skydiving>().isOnTruck = true;
			hasNotDropped = true;
		}
	}

	public float GetProgress()
	{
		return progress;
	}

	public void ClientInit(Vector3 start, Vector3 end, Action<Vector3> a)
	{
		m_RequestDropAction += a;
		ClientSet(start, end);
		isFlying = true;
	}

	public void Destroy()
	{
	}

	public void SyncProgress(float newPlaneProgress)
	{
		progress = newPlaneProgress;
	}

	public void RemoteClientDropped(bool teamMate)
	{
	}

	/// <summary>
	/// Gets the local player out of the seat and then jumps, only on the first call.
	/// </summary>
	public void ClientDropped()
	{
		if (!hasDropped)
		{
			hasDropped = true;
			Player.localPlayer.transform.root.GetComponent<Sitting>().GetOut();
			Jump();
		}
	}

	/// <summary>
	/// Restores the normal camera culling mask, launches Skydiving along the camera's forward and
	/// adds 100 units per second of velocity that way to every rigidbody, so the player leaves in
	/// the direction they are looking.
	/// </summary>
	private void Jump()
	{
		if (hasJumped)
		{
			return;
		}
		hasJumped = true;
		if ((bool)Player.localPlayer)
		{
			hasNotDropped = false;
			Player.localPlayer.m_cameraMovement.m_Camera.cam.cullingMask = (int)Player.localPlayer.m_cameraMovement.m_normalMask;
			RigidbodyHolder component = Player.localPlayer.GetComponent<RigidbodyHolder>();
			Rigidbody[] allRigs = component.AllRigs.ToArray();
			Player.localPlayer.GetComponent<Skydiving>().Launch(Player.localPlayer.m_playerCamera.transform.forward);
			for (int i = 0; i < allRigs.Length; i++)
			{
				allRigs[i].AddForce(Player.localPlayer.m_playerCamera.transform.forward * 100f, ForceMode.VelocityChange);
			}
		}
	}

	private IEnumerator DisableAfterDelay()
	{
		yield return new WaitForSeconds(20f);
	}

	private void Update()
	{
		// Only a fresh Interact press before dropping reaches the logic below.
		if (hasDropped || !PlayerActions.Instance.Interact.WasPressed)
		{
			return;
		}
		if (Landfall.Network.PhotonServerConnector.IsNetworkMatch)
		{
			if (m_RequestDropAction != null)
			{
				// Sends at most one request per second: a press 0.6 seconds after the last send is
				// ignored, and one 1.2 seconds after goes through.
				if (Time.time - SEND_INTERVAL < m_LastSentTime)
				{
					return;
				}
				m_LastSentTime = Time.time;
				Vector3 obj = Player.localPlayer.m_playerCamera.transform.forward;
				// Online, hasDropped stays false here, because the exit itself happens when
				// ClientDropped is called.
				m_RequestDropAction(obj);
			}
		}
		else
		{
			hasDropped = true;
			Jump();
		}
	}

	private void LateUpdate()
	{
		float deltaTime = Time.deltaTime;
		if (isFlying)
		{
			// With totalFlyingTime 45, each frame adds deltaTime / 45, so progress reaches 0.5
			// after 22.5 seconds.
			progress += deltaTime / totalFlyingTime;
		}
		// The position is rebuilt from progress every frame, so a synced progress value takes
		// effect at once, even while isFlying is false.
		Vector3 position = startPos + pathToTravel * progress;
		dropperObject.position = position;
		// Both counters use unscaled time, so they keep running when timeScale is 0.
		TimeAlive += Time.unscaledDeltaTime;
		m_Tick += Time.unscaledDeltaTime;
	}

	public Vector3 GetDropPosition()
	{
		return dropperObject.position - Vector3.down * 5f;
	}

	/// <summary>
	/// Offline setup that chooses a path and starts movement; GetPositions reads TheRing.Instance,
	/// so the ring has to exist first.
	/// </summary>
	public void StartFlying()
	{
		GetPositions();
		isFlying = true;
		hasNotDropped = true;
	}

	/// <summary>
	/// Chooses one of four directions by coin flips: an east-west crossing at x = ±1200 or a
	/// north-south crossing at z = ±1200, with the direction of travel picked by a second flip. The
	/// height is fixed at 200. The cross coordinate at each end is random within ±1000 and then
	/// shifted by the white ring's centre on that axis. For example, with the ring at z 300, a
	/// west-to-east path starts at (-1200, 200, r + 300).
	/// </summary>
	private void GetPositions()
	{
		float num = 200f;
		float num2 = 1200f;
		float num3 = 1000f;
		float num4 = 1000f;
		if (UnityEngine.Random.value > 0.5f)
		{
			if (UnityEngine.Random.value > 0.5f)
			{
				startPos = new Vector3(0f - num2, num, UnityEngine.Random.Range(0f - num3, num3));
				endPos = new Vector3(num2, num, UnityEngine.Random.Range(0f - num4, num4));
				startPos += Vector3.forward * TheRing.Instance.currentWhiteRingPosition.z;
				endPos += Vector3.forward * TheRing.Instance.currentWhiteRingPosition.z;
			}
			else
			{
				startPos = new Vector3(num2, num, UnityEngine.Random.Range(0f - num3, num3));
				endPos = new Vector3(0f - num2, num, UnityEngine.Random.Range(0f - num4, num4));
				startPos += Vector3.forward * TheRing.Instance.currentWhiteRingPosition.z;
				endPos += Vector3.forward * TheRing.Instance.currentWhiteRingPosition.z;
			}
		}
		else if (UnityEngine.Random.value > 0.5f)
		{
			startPos = new Vector3(UnityEngine.Random.Range(0f - num3, num3), num, num2);
			endPos = new Vector3(UnityEngine.Random.Range(0f - num4, num4), num, 0f - num2);
			startPos += Vector3.right * TheRing.Instance.currentWhiteRingPosition.x;
			endPos += Vector3.right * TheRing.Instance.currentWhiteRingPosition.x;
		}
		else
		{
			startPos = new Vector3(UnityEngine.Random.Range(0f - num3, num3), num, 0f - num2);
			endPos = new Vector3(UnityEngine.Random.Range(0f - num4, num4), num, num2);
			startPos += Vector3.right * TheRing.Instance.currentWhiteRingPosition.x;
			endPos += Vector3.right * TheRing.Instance.currentWhiteRingPosition.x;
		}
		pathToTravel = endPos - startPos;
		dropperObject.position = startPos;
		dropperObject.transform.rotation = Quaternion.LookRotation(pathToTravel);
	}
}
