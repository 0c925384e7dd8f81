/*
 * Serializable entry pairing a tag with a UnityEvent, looked up by GM_CustomEvent.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class GM_CustomEventInstance
{
    public string eventTag;

    public UnityEvent unityEvent;
}
