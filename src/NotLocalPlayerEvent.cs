/*
 * Fires notMeEvent once at Start if the parent Player is not the local player.
 */
using UnityEngine;
using UnityEngine.Events;

public class NotLocalPlayerEvent : MonoBehaviour
{
    public UnityEvent notMeEvent;

    // Use this for initialization
    void Start()
    {
        if (GetComponentInParent<Player>() != Player.localPlayer)
            notMeEvent.Invoke();
    }
}
