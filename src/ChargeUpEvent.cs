/*
 * Runs a charge-up. StartCharge begins filling currentCharge from 0 to 1 over chargeTime seconds,
 * and fullyChargedEvent fires once on reaching 1. Release starts a burst for every entry whose
 * minCharge the charge exceeds, then resets the charge.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class ChargeUpEvent : MonoBehaviour
{
	public UnityEvent startChargeEvent;

	public UnityEvent stopChargeEvent;

	public UnityEvent fullyChargedEvent;

	private bool fullyCharged;

	public ChargeUpEventInstance[] events;

	public float currentCharge;

	private bool isCharging;

	public float chargeTime = 1f;

	public void StartCharge()
	{
		this.isCharging = true;
		this.fullyCharged = false;
		this.startChargeEvent.Invoke();
	}

	public void Release()
	{
		this.stopChargeEvent.Invoke();
		if (this.isCharging)
		{
			for (int i = 0; i < this.events.Length; i++)
			{
				if (this.currentCharge > this.events[i].minCharge)
				{
					// The coroutine reads currentCharge before its first yield, which runs inside
					// StartCoroutine, so the burst size is fixed before the charge is reset below.
					base.StartCoroutine(this.IDoEvents(this.events[i]));
				}
			}
		}
		this.isCharging = false;
		this.currentCharge = 0f;
	}

	private IEnumerator IDoEvents(ChargeUpEventInstance currentEvent)
	{
		// Example: baseCalls 1, callsPerCharge 4 and a charge of 0.6 give 1 + (int)2.4 = 3 calls.
		int targetEvents = currentEvent.baseCalls + (int)(currentEvent.callsPerCharge * this.currentCharge);
		int i = 0;
		while (i < targetEvents)
		{
			currentEvent.eventToCall.Invoke();
			yield return new WaitForSeconds(currentEvent.interval);
			int num = i;
			i = num + 1;
		}
		yield break;
	}

	private void Start()
	{
	}

	private void Update()
	{
		if (this.isCharging)
		{
			this.currentCharge += Time.deltaTime / this.chargeTime;
			this.currentCharge = Mathf.Clamp(this.currentCharge, 0f, 1f);
			if (this.currentCharge >= 1f && !this.fullyCharged)
			{
				this.fullyCharged = true;
				this.fullyChargedEvent.Invoke();
			}
		}
	}
}
