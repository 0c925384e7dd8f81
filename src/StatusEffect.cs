/*
 * Timed effect state. Each update call counts down duration and runs the optional tick action
 * whenever the counter passes tickRate.
 */
using System;
using Landfall.Network;
using UnityEngine;

[Serializable]
public class StatusEffect
{
	public float duration = 2f;

	public float amount = 10f;

	public float tickRate = 0.3f;

	private float counter;

	public TABGPlayerClient sender;

	public PlayerEffectType effectType;

	public bool lethal;

	public void UpdateStatusEffect(Action tickAction = null)
	{
		counter += Time.deltaTime;
		duration -= Time.deltaTime;
		if (counter > tickRate)
		{
			// Resetting to zero drops the overshoot: with 0.25 s steps and tickRate 0.3, ticks
			// come every 0.5 s.
			counter = 0f;
			tickAction?.Invoke();
		}
	}

	public void FixedUpdateStatusEffect(Action tickAction = null)
	{
		counter += Time.fixedDeltaTime;
		duration -= Time.fixedDeltaTime;
		if (counter > tickRate)
		{
			counter = 0f;
			tickAction?.Invoke();
		}
	}
}
