/*
 * Scene singleton that fires its inspector-set UnityEvent when DoWinRound is called; Awake
 * publishes the static instance and OnDestroy clears it.
 */
using UnityEngine;
using UnityEngine.Events;

public class GM_WinRound : MonoBehaviour
{
    public UnityEvent unityEvent;
    public static GM_WinRound instance;

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        instance = null;
    }

    public void DoWinRound(string eventTag)
    {
        unityEvent.Invoke();
    }
}
