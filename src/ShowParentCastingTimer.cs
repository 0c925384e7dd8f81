/*
 * Lets events show or stop the CastingTimer found under the root, using presets of color, duration
 * and stopAttack chosen by index.
 */
using UnityEngine;
[System.Serializable]
public class CastingTimerInstance
{
	public bool stopAttack;
	public Color color;
	public float duration;
}
public class ShowParentCastingTimer : MonoBehaviour
{

	public CastingTimerInstance[] timers;
	CastingTimer timer;
	private void Start()
	{
		timer = transform.root.GetComponentInChildren<CastingTimer>();

	}

	public void ShowTimer(int timerID)
	{

		// timerID must be a valid index into timers.
		timer.ShowCounter(timers[timerID].color, timers[timerID].duration, timers[timerID].stopAttack);
	}

	public void StopTimer()
	{

		timer.StopTimer();
	}
}
