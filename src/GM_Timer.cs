/*
 * Counts a timer down each frame and writes the remaining time as minutes and seconds to every
 * listed text. SetTimer starts a countdown from the given number of seconds. Update formats the
 * time left and shows "00:00" once it reaches zero.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class GM_Timer : MonoBehaviour
{
    public List<TextMeshProUGUI> testsToUpdate = new List<TextMeshProUGUI>();
    public float currentTimer;
    public string displayTime;
    public static GM_Timer instance;

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        instance = null;
    }

    public void SetTimer(float timeToCount, string timeTAG)
    {
        currentTimer = timeToCount;
        Debug.LogError("Setting time: " + timeToCount + " Time: " + timeTAG);
    }

    private void Update()
    {
        if (currentTimer > 0)
        {
            currentTimer -= Time.deltaTime;
            // The time is rounded up before it is split, so 125.3 seconds left becomes 126, which
            // is 2 minutes 6 seconds, shown as "02:06".
            float minutes = Mathf.CeilToInt(currentTimer) / 60;
            float seconds = Mathf.CeilToInt(currentTimer) % 60;
            displayTime = "";
            // Padding keeps two digits below 10; at 100 minutes or more, the minutes part grows to
            // three digits.
            if (minutes < 10) displayTime = "0";
            displayTime += minutes.ToString("F0");
            displayTime += ":";
            if (seconds < 10) displayTime += "0";
            displayTime += seconds.ToString("F0");
        }
        else
        {
            // Clamps a negative remainder to zero; the texts are still rewritten on every frame.
            currentTimer = 0;
            displayTime = "00:00";
        }

        for (int i = 0; i < testsToUpdate.Count; i++)
        {
            testsToUpdate[i].text = displayTime;
        }
    }
}
