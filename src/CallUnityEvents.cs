/*
 * Fires one of several inspector-configured UnityEvents, chosen by array index; an index outside
 * the array throws.
 */
using UnityEngine;
using UnityEngine.Events;

public class CallUnityEvents : MonoBehaviour {
    public CallUnityEventsInstance[] eventsToCall;

    public void DoCallEvents(int id) {
        eventsToCall[id].Go();
    }
}

[System.Serializable]
public class CallUnityEventsInstance {
    public string title;
    public UnityEvent eventToCall;

    public void Go() {
        eventToCall.Invoke();
    }
}
