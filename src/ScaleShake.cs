/*
 * Springs this object's uniform scale toward target, the way LocalPositionShake springs a local
 * position: AddForce kicks the scale's velocity (by forceToAdd when called with no amount, as a
 * button's click listener), SetTarget, SetHigh and SetLow move the target (highToSet and lowToSet
 * for hover in and out). Frame time is capped at 0.02 s, and game time scale is ignored unless
 * useTimeScale is set.
 */
using UnityEngine;

public class ScaleShake : MonoBehaviour
{
    public float target = 1f;

    public float spring = 1f;

    public float drag = 1f;

    public bool useTimeScale = true;

    public float forceToAdd = 0.1f;

    public float highToSet = 1.1f;

    public float lowToSet = 1f;

    private float m_Scale = 1f;

    private float m_Velocity;

    private void Awake()
    {
        m_Scale = transform.localScale.x;
    }

    private void Update()
    {
        float deltaTime = Mathf.Clamp(useTimeScale ? Time.deltaTime : Time.unscaledDeltaTime, 0f, 0.02f);
        m_Velocity += (target - m_Scale) * deltaTime * 50f * spring;
        m_Velocity -= drag * m_Velocity * 20f * deltaTime;
        m_Scale += m_Velocity * 10f * deltaTime;
        transform.localScale = Vector3.one * m_Scale;
    }

    public void AddForce(float force)
    {
        m_Velocity += force * 5f;
    }

    public void AddForce()
    {
        AddForce(forceToAdd);
    }

    public void SetTarget(float newTarget)
    {
        target = newTarget;
    }

    public void SetHigh()
    {
        target = highToSet;
    }

    public void SetLow()
    {
        target = lowToSet;
    }
}
