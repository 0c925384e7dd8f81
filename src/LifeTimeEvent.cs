/*
 * lifeTime counts down each frame. Try invokes eventToCall only once it has dropped below zero, on
 * every call after that.
 */
using UnityEngine;
using UnityEngine.Events;

public class LifeTimeEvent : MonoBehaviour
{
    public float lifeTime = 1.0f;
    public UnityEvent eventToCall;

    public void Try()
    {
        if (lifeTime < 0f)
        {
            if (eventToCall != null)
            {
                eventToCall.Invoke();
            }
        }
    }

    private void Update()
    {
        lifeTime -= Time.deltaTime;
    }
}
