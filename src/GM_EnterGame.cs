/*
 * Scene singleton that fires its inspector-set UnityEvent when DoEnterGame is called; Awake
 * publishes the static instance and OnDestroy clears it.
 */
using UnityEngine;
using UnityEngine.Events;

public class GM_EnterGame : MonoBehaviour
{
    public UnityEvent unityEvent;
    public static GM_EnterGame instance;

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        instance = null;
    }

    public void DoEnterGame(string eventTag)
    {
        unityEvent.Invoke();
    }
}
