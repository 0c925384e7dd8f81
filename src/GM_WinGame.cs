/*
 * Scene singleton that fires its inspector-set UnityEvent when DoWinGame is called; Awake
 * publishes the static instance and OnDestroy clears it.
 */
using UnityEngine;
using UnityEngine.Events;

public class GM_WinGame : MonoBehaviour
{
    public UnityEvent unityEvent;
    public static GM_WinGame instance;

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        instance = null;
    }

    public void DoWinGame(string eventTag)
    {
        unityEvent.Invoke();
    }
}
