/*
 * When this object is destroyed, writes a log message and then invokes the stripEvent listeners.
 */
using UnityEngine;
using UnityEngine.Events;

public class StripEvent : MonoBehaviour {
    public UnityEvent stripEvent;
    
	private void OnDestroy() {
        Debug.Log("BOOM");
        stripEvent.Invoke();
    }
}
