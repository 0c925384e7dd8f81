/*
 * Invokes collisionEvent once, on the first collision after minWaitTime has been counted down to
 * zero frame by frame; done then blocks every later collision.
 */
using UnityEngine;
using UnityEngine.Events;

public class CollisionEvent : MonoBehaviour
{
    public UnityEvent collisionEvent;
    public float minWaitTime;
    bool done;

    void Start()
    {

    }

    void Update()
    {
        if (minWaitTime > 0)
        {
            minWaitTime -= Time.deltaTime;
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (done)
        {
            return;
        }
        if (minWaitTime > 0f)
        {
            return;
        }

        done = true;
        collisionEvent.Invoke();
    }
}
