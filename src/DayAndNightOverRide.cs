/*
 * Swaps its own keyframes into the shared DayAndNightCycle on Start, and puts the previous array
 * back in OnDisable.
 */
using UnityEngine;

public class DayAndNightOverRide : MonoBehaviour
{
	public DayAndNightCycle.TimeOfDay[] timeFrames;

	private DayAndNightCycle.TimeOfDay[] timeFramesBeforew;

	private void Start()
	{
		timeFramesBeforew = DayAndNightCycle.instance.timeFrames;
		DayAndNightCycle.instance.timeFrames = timeFrames;
	}

	private void OnDisable()
	{
		DayAndNightCycle.instance.timeFrames = timeFramesBeforew;
	}
}
