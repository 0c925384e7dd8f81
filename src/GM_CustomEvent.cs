/*
 * Scene singleton that fires every configured UnityEvent whose tag matches a requested tag,
 * ignoring case.
 */
using System;
using UnityEngine;

public class GM_CustomEvent : MonoBehaviour
{
    public static GM_CustomEvent instance;

    public GM_CustomEventInstance[] events;

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        instance = null;
    }

    public void DoCustomEventWithTag(string eventTag)
    {
        for (int i = 0; i < events.Length; i++)
        {
            // Both sides are upper-cased, so "Boss" matches "BOSS"; if several entries share a
            // tag, all of them fire.
            if (eventTag.ToUpper() == events[i].eventTag.ToUpper())
            {
                events[i].unityEvent.Invoke();
            }
        }
    }
}
