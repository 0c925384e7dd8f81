/*
 * Scene singleton that fires its inspector-set UnityEvent when DoActionStart is called; Awake
 * publishes the static instance and OnDestroy clears it.
 */
using UnityEngine;
using UnityEngine.Events;

public class GM_ActionStart : MonoBehaviour
{
    public UnityEvent unityEvent;
    public static GM_ActionStart instance;

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        instance = null;
    }

    public void DoActionStart()
    {
        unityEvent.Invoke();
    }
}
