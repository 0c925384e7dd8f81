/*
 * Draws this object's LineRenderer from one transform to another and keeps both ends on them
 * every frame; Play starts it after the given delay in seconds. A line whose end has been destroyed
 * is switched off.
 */
using UnityEngine;

public class LineEffect : MonoBehaviour
{
    private LineRenderer m_Line;

    private Transform m_From;

    private Transform m_To;

    private float m_Delay;

    public void Play(Transform from, Transform to, float delay)
    {
        m_Line = GetComponent<LineRenderer>();
        m_From = from;
        m_To = to;
        m_Delay = delay;
        m_Line.enabled = false;
    }

    private void LateUpdate()
    {
        if (!m_Line)
        {
            return;
        }
        if (m_Delay > 0f)
        {
            m_Delay -= Time.deltaTime;
            return;
        }
        m_Line.enabled = m_From && m_To;
        if (m_Line.enabled)
        {
            m_Line.SetPosition(0, m_From.position);
            m_Line.SetPosition(1, m_To.position);
        }
    }
}
