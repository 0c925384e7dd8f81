using UnityEngine;
using UnityEngine.Events;

public class EventToTrigger : MonoBehaviour
{
    public UnityEvent eventsToTrigger;
    void start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        eventsToTrigger.Invoke();
    }
}
