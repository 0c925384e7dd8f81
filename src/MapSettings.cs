/*
 * Keeps the map's water settings in static fields. Awake publishes this instance and its
 * waterHeight, and OnDestroy restores the default height. GetCurrentWaterHeight(pos) samples the
 * Crest ocean surface when an ocean exists and overRideOceanWater is off; otherwise, or when
 * sampling fails, it returns the stored flat height.
 */
using Crest;
using UnityEngine;

public class MapSettings : MonoBehaviour
{
	public static float GetCurrentWaterHeight()
	{
		return MapSettings.currentWaterHeight;
	}

	public static float GetCurrentWaterHeight(Vector3 pos)
	{
		// Reads instance, so a MapSettings must be loaded whenever an OceanRenderer exists.
		if (OceanRenderer.Instance != null && !MapSettings.instance.overRideOceanWater)
		{
			if (MapSettings._sampleHeightHelper == null)
			{
				MapSettings._sampleHeightHelper = new SampleHeightHelper();
			}
			float num = 0f;
			MapSettings._sampleHeightHelper.Init(pos, 0.025f);
			// When Sample returns false, the method falls back to the flat stored height.
			if (MapSettings._sampleHeightHelper.Sample(ref num))
			{
				return num;
			}
		}
		return MapSettings.GetCurrentWaterHeight();
	}

	private void Awake()
	{
		MapSettings.instance = this;
		MapSettings.currentWaterHeight = this.waterHeight;
		MapSettings._sampleHeightHelper = new SampleHeightHelper();
	}

	private void OnDestroy()
	{
		MapSettings.currentWaterHeight = this.defaultWaterHeight;
		MapSettings.instance = null;
	}

	/// <summary>
	/// Requires instance to be set.
	/// </summary>
	internal static void ResetWaterHeight()
	{
		MapSettings.currentWaterHeight = MapSettings.instance.defaultWaterHeight;
	}

	public static MapSettings instance;

	public float waterHeight = 109f;

	public bool overRideOceanWater;

	public static float currentWaterHeight = 109f;

	private float defaultWaterHeight = 109f;

	private static SampleHeightHelper _sampleHeightHelper;

	public Sprite mapSprite;
}
