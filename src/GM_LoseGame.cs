/*
 * Scene singleton that fires its inspector-set UnityEvent when DoLoseGame is called; Awake
 * publishes the static instance and OnDestroy clears it.
 */
using UnityEngine;
using UnityEngine.Events;

public class GM_LoseGame : MonoBehaviour
{
    public UnityEvent unityEvent;
    public static GM_LoseGame instance;

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        instance = null;
    }

    public void DoLoseGame(string eventTag)
    {
        unityEvent.Invoke();
    }
}
