/*
 * One timed burst fired on release: baseCalls plus callsPerCharge times the charge, interval
 * seconds apart.
 */
using System;
using UnityEngine.Events;

[Serializable]
public class ChargeUpEventInstance
{
	public UnityEvent eventToCall;

	public float minCharge;

	public float callsPerCharge;

	public int baseCalls = 1;

	public float interval = 0.1f;
}
