/*
 * Scene singleton that fires its inspector-set UnityEvent when DoDie is called; Awake publishes
 * the static instance and OnDestroy clears it.
 */
using UnityEngine;
using UnityEngine.Events;

public class GM_Die : MonoBehaviour
{
    public UnityEvent unityEvent;
    public static GM_Die instance;

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        instance = null;
    }

    public void DoDie(string eventTag)
    {
        unityEvent.Invoke();
    }
}
