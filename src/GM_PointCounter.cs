/*
 * Keeps both teams' points as bool arrays, where each true entry counts as one point. AddBlue and
 * AddRed append a true entry, and SetPoints replaces both arrays. Each of these ends in
 * WasUpdates, which raises pointsChangedAction with the arrays and then rewrites every registered
 * text with the current counts.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class GM_PointCounter : MonoBehaviour
{
    public Action<bool[], bool[]> pointsChangedAction;
    public List<TextMeshProUGUI> bluePointCounterTexts = new List<TextMeshProUGUI>();
    public List<TextMeshProUGUI> redPointCounterTexts = new List<TextMeshProUGUI>();
    public bool[] bluePoints;
    public bool[] redPoints;

    public static GM_PointCounter instance;

    public void AddBlue()
    {
        // An array can't grow, so the points are copied into a list, extended and copied back; an
        // array of length 3 becomes length 4.
        List<bool> list = new List<bool>();
        list.AddRange(bluePoints);
        list.Add(item: true);
        bluePoints = list.ToArray();
        WasUpdates();
    }

    public void AddRed()
    {
        List<bool> list = new List<bool>();
        list.AddRange(redPoints);
        list.Add(item: true);
        redPoints = list.ToArray();
        WasUpdates();
    }

    public int GetBluePoints()
    {
        // Counts true entries only, so {true, false, true} gives 2.
        int num = 0;
        for (int i = 0; i < bluePoints.Length; i++)
        {
            if (bluePoints[i])
            {
                num++;
            }
        }
        return num;
    }

    public int GetRedPoints()
    {
        int num = 0;
        for (int i = 0; i < redPoints.Length; i++)
        {
            if (redPoints[i])
            {
                num++;
            }
        }
        return num;
    }

    public void SetPoints(bool[] newBlue, bool[] newRed)
    {
        // The given arrays are stored by reference, so later edits by the caller show up here
        // without raising any event.
        bluePoints = newBlue;
        redPoints = newRed;
        WasUpdates();
    }

    private void WasUpdates()
    {
        // Listeners run before the texts are refreshed.
        pointsChangedAction?.Invoke(bluePoints, redPoints);
        UpdateTexts();
    }

    private void UpdateTexts()
    {
        for (int i = 0; i < bluePointCounterTexts.Count; i++)
        {
            bluePointCounterTexts[i].text = GetBluePoints().ToString();
        }
        for (int i = 0; i < redPointCounterTexts.Count; i++)
        {
            redPointCounterTexts[i].text = GetRedPoints().ToString();
        }
    }


    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        instance = null;
    }

    private void Update()
    {

    }
}
