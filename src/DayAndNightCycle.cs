/*
 * Runs a looping day cycle in which timeOfDay climbs from 0 to 1 over dayLenght unscaled seconds
 * and then wraps. Each frame the two keyframes in timeFrames around the current time are found and
 * blended into the post-processing profile, the light, ambient colours, the sky, sun and ocean
 * materials, the haze zone and the sun pivots. The static instance lets other components replace
 * the frames or set the time. Offline, Start picks a random time unless ignoreRandom is set; in
 * network matches Start leaves the time alone, and SyncTimeOfDay is the public setter.
 */
using System;
using DeepSky.Haze;
using UnityEngine;
using UnityEngine.PostProcessing;

public class DayAndNightCycle : MonoBehaviour
{
	[Serializable]
	public class TimeOfDay
	{
		[Range(0f, 1f)]
		public float time;

		public float lightStr;

		public float exposure;

		public float saturation;

		public Color sunColor;

		public Color ambienceColor;

		public Color hazeColor;

		public Color hazeColorTop;

		public float hazeStr;

		public Color skyColor;

		public bool useBotColor;

		public Color skyColorBot;

		public Color sunMatColor;

		public string keyframeName = "";

		[Header("Crest Water")]
		public Color MainColor;

		public Color DiffuseColor;
	}

	public TimeOfDay[] timeFrames;

	[Range(0f, 1f)]
	public float timeOfDay;

	public bool ignoreRandom;

	public bool useFog;

	public float dayLenght = 2500f;

	public Light light;

	public PostProcessingProfile defaultUI;

	public Transform sunY;

	public Transform sunX;

	public DS_HazeCore core;

	public DS_HazeZone zone;

	public Material skyMat;

	public Material sunMat;

	public Material oceanMat;

	public AnimationCurve sunYCurve;

	public AnimationCurve sunXCurve;

	public bool moveSun = true;

	public static DayAndNightCycle instance;

	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		if (!Landfall.Network.PhotonServerConnector.IsNetworkMatch)
		{
			SetStartingTime();
		}
	}

	private void SetStartingTime()
	{
		if (!ignoreRandom)
		{
			timeOfDay = UnityEngine.Random.Range(0f, 1f);
		}
		SyncTimeOfDay(timeOfDay);
	}

	public void SyncTimeOfDay(float timeToSet)
	{
		timeOfDay = timeToSet;
	}

	private void Update()
	{
		// With dayLenght 2500, each unscaled second adds 0.0004, so a full cycle takes 2500 real
		// seconds whatever Time.timeScale is.
		timeOfDay += Time.unscaledDeltaTime * (1f / dayLenght);
		if (timeOfDay > 1f)
		{
			// The time resets to exactly 0 and does not carry the overshoot, so that fraction of a
			// frame is dropped.
			timeOfDay = 0f;
		}
		CheckTwoClosestFrames();
		RenderSettings.fog = useFog;
	}

	/// <summary>
	/// The first loop keeps the latest frame at or before the current time; the second keeps the
	/// earliest frame strictly after it. For example, frames at 0.2 and 0.6 with the time at 0.5
	/// give a span of 0.4 and t = 0.3 / 0.4 = 0.75.
	/// </summary>
	private void CheckTwoClosestFrames()
	{
		TimeOfDay timeOfDay = null;
		TimeOfDay timeOfDay2 = null;
		for (int i = 0; i < this.timeFrames.Length; i++)
		{
			if (this.timeOfDay >= this.timeFrames[i].time)
			{
				if (timeOfDay != null)
				{
					if (this.timeFrames[i].time > timeOfDay.time)
					{
						timeOfDay = this.timeFrames[i];
					}
				}
				else
				{
					timeOfDay = this.timeFrames[i];
				}
			}
		}
		for (int j = 0; j < this.timeFrames.Length; j++)
		{
			if (!(this.timeFrames[j].time > timeOfDay.time))
			{
				continue;
			}
			if (timeOfDay2 != null)
			{
				if (this.timeFrames[j].time < timeOfDay2.time)
				{
					timeOfDay2 = this.timeFrames[j];
				}
			}
			else
			{
				timeOfDay2 = this.timeFrames[j];
			}
		}
		if (timeOfDay2 == null)
		{
			// After the last keyframe there is no later frame, so both ends are the same frame and
			// every value holds steady until the wrap.
			timeOfDay2 = timeOfDay;
		}
		float num = Mathf.Abs(timeOfDay.time - timeOfDay2.time);
		if (num == 0f)
		{
			// This keeps the division defined when both ends share a time, as in the fallback
			// above.
			num = 1f;
		}
		float t = (this.timeOfDay - timeOfDay.time) / num;
		InterpolateKeyframes(timeOfDay, timeOfDay2, t);
	}

	private void InterpolateKeyframes(TimeOfDay d1, TimeOfDay d2, float t)
	{
		// ColorGradingModel.Settings is a struct, so it is copied, edited and assigned back;
		// changing the copy alone would not reach the profile.
		ColorGradingModel.Settings settings = defaultUI.colorGrading.settings;
		settings.basic.postExposure = Mathf.Lerp(d1.exposure, d2.exposure, t);
		settings.basic.saturation = Mathf.Lerp(d1.saturation, d2.saturation, t);
		defaultUI.colorGrading.settings = settings;
		light.intensity = Mathf.Lerp(d1.lightStr, d2.lightStr, t);
		light.color = LerpColor(d1.sunColor, d2.sunColor, t);
		// The same ambient blend is scaled to 90, 80 and 70 percent for the sky, equator and
		// ground, so the lighting darkens toward the ground.
		RenderSettings.ambientSkyColor = LerpColor(d1.ambienceColor, d2.ambienceColor, t) * 0.9f;
		RenderSettings.ambientEquatorColor = LerpColor(d1.ambienceColor, d2.ambienceColor, t) * 0.8f;
		RenderSettings.ambientGroundColor = LerpColor(d1.ambienceColor, d2.ambienceColor, t) * 0.7f;
		skyMat.SetColor("_Color1", Color.Lerp(d1.skyColor, d2.skyColor, t));
		skyMat.SetColor("_Color2", Color.Lerp(d1.useBotColor ? d1.skyColorBot : d1.skyColor, d2.useBotColor ? d2.skyColorBot : d2.skyColor, t));
		sunMat.SetColor("_EmissionColor", Color.Lerp(d1.sunMatColor, d2.sunMatColor, t) * 2f);
		oceanMat.SetColor("_DiffuseGrazing", Color.Lerp(d1.MainColor, d2.MainColor, t));
		oceanMat.SetColor("_Diffuse", Color.Lerp(d1.DiffuseColor, d2.DiffuseColor, t));
		if (Player.localPlayer != null)
		{
			for (int i = 0; i < zone.Context.m_ContextItems.Count; i++)
			{
				// The fog start height follows the local player's head each frame, so the haze
				// layer moves up and down with the player.
				zone.Context.m_ContextItems[i].m_FogStartHeight = Player.localPlayer.m_head.transform.position.y;
				zone.Context.m_ContextItems[i].m_FogAmbientColour = LerpColor(d1.hazeColor, d2.hazeColor, t);
				zone.Context.m_ContextItems[i].m_FogLightColour = LerpColor(d1.hazeColorTop, d2.hazeColorTop, t);
				zone.Context.m_ContextItems[i].m_FogExtinctionScale = Mathf.Lerp(d1.hazeStr, d2.hazeStr, t);
			}
		}
		// The haze core gets the raw cycle time; the curves map that same time to the sun's yaw
		// and pitch in degrees.
		core.Time = timeOfDay;
		if ((bool)sunX && (bool)sunY && moveSun)
		{
			sunY.transform.localRotation = Quaternion.Euler(new Vector3(0f, sunYCurve.Evaluate(timeOfDay), 0f));
			sunX.transform.localRotation = Quaternion.Euler(new Vector3(sunXCurve.Evaluate(timeOfDay), 0f, 0f));
		}
	}

	private Color LerpColor(Color from, Color to, float t)
	{
		return Color.Lerp(from, to, t);
	}
}
