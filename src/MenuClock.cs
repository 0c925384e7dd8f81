/*
 * Advances a static clock by the unscaled frame time, capped at 0.03 s per frame and skipping
 * frames longer than 0.2 s, so the clock ignores time scale and hitches.
 */
using UnityEngine;

public class MenuClock : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
		if (Time.unscaledDeltaTime > 0.2f)
		{
			return;
		}
		MenuClock.CurrentTime += Mathf.Clamp(Time.unscaledDeltaTime, 0f, 0.03f);
	}

	public static float CurrentTime;
}
