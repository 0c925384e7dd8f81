/*
 * Blends Time.timeScale from the previous TimeTransition's scale to a new one's along the new
 * transition's curve. It counts unscaled time, so the blend speed does not depend on the slowdown
 * itself. ChangeTimeMode records the outgoing mode and resets the counter, EvalCurve does the
 * blending, and ResetTime returns to m_defaultTime.
 */
using UnityEngine;

public class TimeHandler : MonoBehaviour
{
    [System.Serializable]
    public class TimeTransition
    {
        public AnimationCurve m_curve;

        public float m_timeScale = 0.5f;

        public TimeTransition(float timeScale, AnimationCurve curve)
        {
            m_timeScale = timeScale;
            m_curve = curve;
        }
    }

    TimeTransition[] m_modes = new TimeTransition[2];

    bool m_isDefaultTime = true;

    float m_duration;

    float m_counter;

    public TimeTransition m_defaultTime;

    TimeTransition m_currentTime;
    TimeTransition m_lastTime;

    HasControl m_hasControl;

    private void Start()
    {
        Time.timeScale = 1.0f;
    }

    public void ChangeTimeMode(TimeTransition mode, float duration)
    {
        m_isDefaultTime = false;
        NewTime(mode, duration);
    }

    private void NewTime(TimeTransition mode, float duration)
    {
        m_lastTime = m_currentTime;

        m_currentTime = mode;

        m_duration = duration;

        m_counter = 0.0f;
    }

    public void ResetTime()
    {
        ChangeTimeMode(m_defaultTime, float.MaxValue);
        // This is set after ChangeTimeMode because that call clears the flag.
        m_isDefaultTime = true;
    }

    void EvalCurve()
    {
        Debug.Log("What");
        m_counter += Time.unscaledDeltaTime;

        float curveValue = m_currentTime.m_curve.Evaluate(m_counter);

        // Once the counter passes the time of the curve's last key, the target scale is applied
        // exactly.
        if (m_counter >= m_currentTime.m_curve.keys[m_currentTime.m_curve.length - 1].time)
        {
            Time.timeScale = m_currentTime.m_timeScale;
            return;
        }

        // LerpUnclamped lets curve values outside 0..1 overshoot; from 1.0 to 0.5, a curve value
        // of 0.5 gives 0.75 and 1.2 gives 0.4.
        Time.timeScale = Mathf.LerpUnclamped(m_lastTime.m_timeScale, m_currentTime.m_timeScale, curveValue);
    }
    private void Update()
    {

    }
}
