/*
 * Exposes a single public method that invokes an inspector-configured UnityEvent, so other code or
 * UI can trigger it.
 */
using UnityEngine;
using UnityEngine.Events;

public class FunctionEvent : MonoBehaviour
{
    public UnityEvent functionEvent;

    public void CallFunctionEvent()
    {
        functionEvent.Invoke();
    }
}
