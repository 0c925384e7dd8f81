/*
 * Exposes five parameterless methods, each invoking its matching inspector-assigned UnityEvent, so
 * anything that can call a method by name can fire the configured responses.
 */
using UnityEngine;
using UnityEngine.Events;

public class AnimationEvent : MonoBehaviour
{
    public UnityEvent event1;
    public UnityEvent event2;
    public UnityEvent event3;
    public UnityEvent event4;
    public UnityEvent event5;

    public void Event1() {
        event1.Invoke();
    }

    public void Event2() {
        event2.Invoke();
    }

    public void Event3() {
        event3.Invoke();
    }

    public void Event4() {
        event4.Invoke();
    }

    public void Event5() {
        event5.Invoke();
    }
}
