/*
 * Plays FMOD levitate and ground loops plus a slam sound, with volume set by the local player's
 * distance to the ring's blue edge. Update fades a levitate amount and a ground amount toward 1 or
 * 0, following the ring's moving and closing flags. Each loop starts once its amount exceeds 0.01
 * and stops with fadeout when it drops to 0.01 or below. Duns plays the slam at most once per 5
 * seconds. OnDestroy stops and releases all three instances.
 */
using FMOD.Studio;
using FMODUnity;
using UnityEngine;

public class PillarSounds : MonoBehaviour
{
	private void Start()
	{
		this.groundSlamInstance = RuntimeManager.CreateInstance(this.groundSlam);
		this.levitateInstance = RuntimeManager.CreateInstance(this.levitateLoop);
		this.groundInstance = RuntimeManager.CreateInstance(this.groundLoop);
	}

	public void Update()
	{
		if (!Player.localPlayer)
		{
			return;
		}
		// Finds the nearest edge point by going from the centre toward the torso by half of
		// currentBlueSize, so size is treated as a diameter. Example: centre at the origin, size
		// 100, torso at (80,0,0) gives an edge at (50,0,0) and a distance of 30.
		Vector3 vector = TheRing.Instance.currentBluePosition + (Player.localPlayer.m_torso.transform.position - TheRing.Instance.currentBluePosition).normalized * TheRing.Instance.currentBlueSize * 0.5f;
		this.distance = Vector3.Distance(Player.localPlayer.m_torso.transform.position, vector);
		// Distance over range feeds falloffCurve, so a distance of 250 with maxRange 500 samples
		// the curve at 0.5.
		this.distanceMultiplier = this.falloffCurve.Evaluate(this.distance / this.maxRange);
		this.distanceMultiplierDuns = this.falloffCurve.Evaluate(this.distance / this.maxRangeDuns);
		this.levitateInstance.setVolume(this.distanceMultiplier * this.isLevitingAmount);
		this.groundInstance.setVolume(this.distanceMultiplier * this.isGroundMovingAmount);
		if (this.isGroundMovingAmount > 0.01f)
		{
			if (!this.isPlayingGround)
			{
				this.groundInstance.start();
				this.isPlayingGround = true;
			}
		}
		else if (this.isPlayingGround)
		{
			this.groundInstance.stop(STOP_MODE.ALLOWFADEOUT);
			this.isPlayingGround = false;
		}
		if (this.isLevitingAmount > 0.01f)
		{
			if (!this.isPlayingLevitate)
			{
				this.levitateInstance.start();
				this.isPlayingLevitate = true;
			}
		}
		else if (this.isPlayingLevitate)
		{
			this.levitateInstance.stop(STOP_MODE.ALLOWFADEOUT);
			this.isPlayingLevitate = false;
		}
		if (TheRing.Instance.isMoving)
		{
			// Each frame, lerping by deltaTime closes about deltaTime of the remaining gap,
			// roughly 1.7% per frame at 60 fps.
			this.isLevitingAmount = Mathf.Lerp(this.isLevitingAmount, 1f, Time.deltaTime);
		}
		else
		{
			this.isLevitingAmount = Mathf.Lerp(this.isLevitingAmount, 0f, Time.deltaTime);
		}
		if (TheRing.Instance.isClosing)
		{
			this.isGroundMovingAmount = Mathf.Lerp(this.isGroundMovingAmount, 1f, Time.deltaTime);
		}
		else
		{
			this.isGroundMovingAmount = Mathf.Lerp(this.isGroundMovingAmount, 0f, Time.deltaTime);
		}
		// The counter only grows here and is reset in Duns.
		this.dunsCounter += Time.deltaTime;
	}

	public void Duns()
	{
		// Calls within 5 seconds of the last slam are ignored.
		if (this.dunsCounter < 5f)
		{
			return;
		}
		this.dunsCounter = 0f;
		// Uses the slam multiplier computed in the most recent Update.
		this.groundSlamInstance.setVolume(this.distanceMultiplierDuns);
		this.groundSlamInstance.start();
	}

	private void OnDestroy()
	{
		this.groundInstance.stop(STOP_MODE.ALLOWFADEOUT);
		this.levitateInstance.stop(STOP_MODE.ALLOWFADEOUT);
		this.groundSlamInstance.stop(STOP_MODE.ALLOWFADEOUT);
		this.groundInstance.release();
		this.levitateInstance.release();
		this.groundSlamInstance.release();
	}

	[EventRef]
	public string groundSlam;

	private EventInstance groundSlamInstance;

	[EventRef]
	public string levitateLoop;

	private EventInstance levitateInstance;

	[EventRef]
	public string groundLoop;

	private EventInstance groundInstance;

	public float maxRange = 500f;

	public float maxRangeDuns = 500f;

	public float distanceMultiplier = 1f;

	public float distanceMultiplierDuns = 1f;

	public float distance = 250f;

	private float dunsCounter;

	public AnimationCurve falloffCurve;

	public bool isPlayingGround;

	public bool isPlayingLevitate;

	private float isLevitingAmount;

	private float isGroundMovingAmount;
}
