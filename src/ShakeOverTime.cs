/*
 * Drives shake on the local player's WobbleShake from a curve. PlayShake samples the curve each
 * frame until the time of its last key and passes each value to DoShake as a multiplier. Start
 * finds the WobbleShake and plays automatically when auto is set, while Play starts a run on
 * demand.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class ShakeOverTime : MonoBehaviour
{
	public AnimationCurve curve;

	public Vector3 shake;
	public float friction = 0.8f;
	public Vector3 additionalRandom;
	[HideInInspector]
	public WobbleShake wobbleShake;
	public float rangeMultiplier = 1;
	public bool world;
	public bool auto;
	// Start is called before the first frame update
	void Start()
	{

		if (!Player.localPlayer) return;
		wobbleShake = Player.localPlayer.GetComponentInChildren<WobbleShake>();

		if (wobbleShake && auto)
			StartCoroutine(PlayShake());
	}

	private IEnumerator PlayShake()
	{
		float t = 0;

		while (t < curve.keys[curve.keys.Length - 1].time)
		{

			DoShake(curve.Evaluate(t));
			t += Time.deltaTime;
			yield return null;
		}
	}

	private void DoShake(float multiplire)
	{
		// No shake is added while the local player's torso is more than 450 units away.
		if (Player.localPlayer && Vector3.Distance(transform.position, Player.localPlayer.m_torso.transform.position) > 450)
			return;
		if (wobbleShake)
		{

			// The result is the base shake plus independent random jitter of up to plus or minus
			// additionalRandom on each axis.
			Vector3 addShake = new Vector3(shake.x + Random.Range(-additionalRandom.x, additionalRandom.x), shake.y + Random.Range(-additionalRandom.y, additionalRandom.y), shake.z + Random.Range(-additionalRandom.z, additionalRandom.z));

			// World mode keeps only the shake's magnitude and directs it along this object's
			// forward; local mode passes the full vector, scaled by the curve value.
			if (world)
				wobbleShake.AddShakeWorld(transform.forward * multiplire * addShake.magnitude, friction, transform.position, rangeMultiplier);


			else
				wobbleShake.AddShake(addShake * multiplire, friction, transform.position, rangeMultiplier);


		}
	}

	public void Play()

	{
		if (wobbleShake)
			StartCoroutine(PlayShake());

	}
}
