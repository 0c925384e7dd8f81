/*
 * Counts down secondsToCount plus a random extra of up to additionalRandomSeconds, scaled by
 * countSpeed, then invokes countEvent. Repeating timers re-arm, and one-shot timers destroy the
 * component. The countdown starts on Start when playOnStart is set, otherwise when Play is called.
 */
using UnityEngine;
using UnityEngine.Events;

public class CountEvent : MonoBehaviour
{
    public UnityEvent countEvent;
    float counter;
    public float additionalRandomSeconds;
    public float secondsToCount = 1;
    bool done;
    public bool repeating;
    [HideInInspector]
    public float countSpeed = 1f;
    public bool playOnStart = true;
    bool go;

    // Use this for initialization
    void Start()
    {
        counter += secondsToCount + Random.Range(0.0f, additionalRandomSeconds);
        if (playOnStart)
        {
            go = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!go)
        {
            return;
        }
        if (done)
        {
            return;
        }
        counter -= Time.deltaTime * countSpeed;
        if (counter < 0)
        {
            if (!repeating)
            {
                Done();
            }
            // Adding keeps the overshoot past zero, so a counter at -0.02 with secondsToCount 1
            // resumes at 0.98 plus the random extra.
            counter += (secondsToCount + Random.Range(0.0f, additionalRandomSeconds));
            countEvent.Invoke();
        }
    }

    public void Play()
    {
        go = true;
    }

    void Done()
    {
        done = true;
        Destroy(this);
    }
}
