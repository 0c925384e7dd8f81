/*
 * Scene singleton that fires its inspector-set UnityEvent when DoGetKill is called; Awake
 * publishes the static instance and OnDestroy clears it.
 */
using UnityEngine;
using UnityEngine.Events;

public class GM_GetKill : MonoBehaviour
{
    public UnityEvent unityEvent;
    public static GM_GetKill instance;

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        instance = null;
    }

    public void DoGetKill(string eventTag)
    {
        unityEvent.Invoke();
    }
}
