/*
 * Start turns the object once about a random axis by up to ±spread degrees; normalized forces
 * exactly ±spread.
 */
using System;
using UnityEngine;

public class RandomizeRotation : MonoBehaviour
{
	private void Start()
	{
		float num = UnityEngine.Random.Range(-this.spread, this.spread);
		if (this.normalized)
		{
			num = ((num > 0f) ? (1f * this.spread) : (-1f * this.spread));
		}
		base.transform.Rotate(UnityEngine.Random.insideUnitSphere.normalized, num);
	}

	public float spread;

	public bool normalized;
}
