/*
 * Invokes the configured UnityEvent once, when the component wakes.
 */
using UnityEngine;
using UnityEngine.Events;

public class AwakeEvent : MonoBehaviour
{
    public UnityEvent unityEvent;
    void Awake()
    {
        unityEvent.Invoke();
    }
}
