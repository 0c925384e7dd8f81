/*
 * Invokes eventToCall once at Start, only when the parent Player is the local player.
 */
using UnityEngine;

public class LocalPlayerEvent : MonoBehaviour
{
    public UnityEngine.Events.UnityEvent eventToCall;

    private void Start(){
        if (GetComponentInParent<Player>() == Player.localPlayer)
            eventToCall.Invoke();
    }
}
