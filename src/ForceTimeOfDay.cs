/*
 * Holds a DayAndNightCycle's timeOfDay fixed at the value it had in Awake by writing that value
 * back every frame.
 */
using UnityEngine;

public class ForceTimeOfDay : MonoBehaviour
{
    private float startValue;

	private DayAndNightCycle dayAndNight;
	
	private void Awake()
	{
		dayAndNight = GetComponent<DayAndNightCycle>();
		startValue = dayAndNight.timeOfDay;
	}
	
	private void Update()
	{
		if (dayAndNight)
		{
			dayAndNight.timeOfDay = startValue;
		}
	}
}
