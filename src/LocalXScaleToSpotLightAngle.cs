/*
 * Each frame, sets this object's Light spot angle to target's local X scale times multiplier; for
 * example, scale 2 and multiplier 30 give 60 degrees.
 */
using UnityEngine;

public class LocalXScaleToSpotLightAngle : MonoBehaviour
{
	private void Start()
	{
		this.spotLight = base.GetComponent<Light>();
	}

	private void Update()
	{
		this.spotLight.spotAngle = this.target.localScale.x * this.multiplier;
	}

	public Transform target;

	private Light spotLight;

	public float multiplier;
}
