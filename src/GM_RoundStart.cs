/*
 * Scene singleton that fires its inspector-set UnityEvent when DoRoundStart is called; Awake
 * publishes the static instance and OnDestroy clears it.
 */
using UnityEngine;
using UnityEngine.Events;

public class GM_RoundStart : MonoBehaviour
{
    public UnityEvent unityEvent;
    public static GM_RoundStart instance;

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        instance = null;
    }

    public void DoRoundStart(string eventTag)
    {
        unityEvent.Invoke();
    }
}
