/*
 * PlayEffect runs the chosen instance's start event, waits duration in scaled time and then runs
 * its end event; the coroutine runs on this component because the instances aren't MonoBehaviours.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScreenBorderEffect : MonoBehaviour
{
	public ScreenBorderEffectInstance[] borderEffects;

	public void PlayEffect(int i, float duration)
	{
		StartCoroutine(borderEffects[i].DoEvents(duration));
	}
}
[System.Serializable]
public class ScreenBorderEffectInstance
{
	public string title;
	public UnityEngine.Events.UnityEvent startEvent;
	public UnityEngine.Events.UnityEvent endEvent;

	public IEnumerator DoEvents(float duration)
	{
		startEvent.Invoke();

		yield return new WaitForSeconds(duration);

		endEvent.Invoke();
	}
}
