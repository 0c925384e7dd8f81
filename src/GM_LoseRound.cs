/*
 * Scene singleton that fires its inspector-set UnityEvent when DoLoseRound is called; Awake
 * publishes the static instance and OnDestroy clears it.
 */
using UnityEngine;
using UnityEngine.Events;

public class GM_LoseRound : MonoBehaviour
{
    public UnityEvent unityEvent;
    public static GM_LoseRound instance;

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        instance = null;
    }

    public void DoLoseRound(string eventTag)
    {
        unityEvent.Invoke();
    }
}
