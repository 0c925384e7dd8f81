/*
 * Invokes the configured UnityEvent every frame, during LateUpdate.
 */
using UnityEngine;
using UnityEngine.Events;

public class UpdateEvent : MonoBehaviour
{
    public UnityEvent eventToCall;

    private void LateUpdate()
    {
        eventToCall.Invoke();
    }
}
