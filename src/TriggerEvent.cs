/*
 * Invokes unityEvent when a collider enters this trigger, optionally at most once.
 */
using UnityEngine;
using UnityEngine.Events;

public class TriggerEvent : MonoBehaviour
{
    public enum TriggerTarget
    {
        LocalPlayer
    }

    public bool onlyOnce;

    private bool hasTriggered;

    public UnityEvent unityEvent;

    public TriggerTarget triggerTarget;

    private void OnTriggerEnter(Collider other)
    {
        if (!hasTriggered || !onlyOnce)
        {
            // With LocalPlayer, only colliders whose root holds the local Player pass; rejected
            // entries don't count toward onlyOnce.
            if (triggerTarget == TriggerTarget.LocalPlayer && other.transform.root.GetComponent<Player>() != Player.localPlayer)
            {
                return;
            }
            hasTriggered = true;
            unityEvent.Invoke();
        }
    }
}
