/*
 * Plays short curve-driven show and hide animations on this object. The shown state is what the
 * object has when the component first wakes or plays: its local scale, its local position (for
 * Position, and for RectPosition, where a UI element moves by the same offset) or its local
 * rotation, by animationType. The hidden state is zero scale, or the shown state moved by
 * hiddenOffset. PlayIn runs inCurve, PlayOut outCurve and PlayBoop boopCurve: a curve's value blends
 * from the hidden state (0) to the shown state (1), on unscaled time because menus stop game time.
 * currentState says which animation ran last and IsPlaying whether it is still running.
 */
using UnityEngine;

public class CurveAnimation : MonoBehaviour
{
    public CurveAnimationType animationType;

    public AnimationCurve inCurve = AnimationCurve.Linear(0f, 0f, 0.25f, 1f);

    public AnimationCurve outCurve = AnimationCurve.Linear(0f, 1f, 0.25f, 0f);

    public AnimationCurve boopCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.1f, 1.2f), new Keyframe(0.2f, 1f));

    public Vector3 hiddenOffset;

    public float speed = 1f;

    [HideInInspector]
    public CurveAnimationUse currentState = CurveAnimationUse.None;

    private bool m_HasShownState;

    private Vector3 m_ShownState;

    private AnimationCurve m_Curve;

    private float m_Time;

    private bool m_IsPlaying;

    private void Awake()
    {
        ReadShownState();
    }

    public void PlayIn()
    {
        Play(inCurve, CurveAnimationUse.In);
    }

    public void PlayOut()
    {
        Play(outCurve, CurveAnimationUse.Out);
    }

    public void PlayBoop()
    {
        Play(boopCurve, CurveAnimationUse.Boop);
    }

    public bool IsPlaying()
    {
        return m_IsPlaying;
    }

    private void Play(AnimationCurve curve, CurveAnimationUse use)
    {
        ReadShownState();
        currentState = use;
        m_Curve = curve;
        m_Time = 0f;
        m_IsPlaying = true;
        Apply(m_Curve.Evaluate(0f));
    }

    private void Update()
    {
        if (!m_IsPlaying)
        {
            return;
        }
        m_Time += Time.unscaledDeltaTime * speed;
        float end = m_Curve.keys[m_Curve.length - 1].time;
        if (m_Time >= end)
        {
            m_Time = end;
            m_IsPlaying = false;
        }
        Apply(m_Curve.Evaluate(m_Time));
    }

    private void ReadShownState()
    {
        if (m_HasShownState)
        {
            return;
        }
        m_HasShownState = true;
        m_ShownState = animationType == CurveAnimationType.Scale ? transform.localScale
            : animationType == CurveAnimationType.Rotation ? transform.localEulerAngles
            : transform.localPosition;
    }

    private void Apply(float value)
    {
        Vector3 hidden = animationType == CurveAnimationType.Scale ? Vector3.zero : m_ShownState + hiddenOffset;
        Vector3 state = Vector3.LerpUnclamped(hidden, m_ShownState, value);
        if (animationType == CurveAnimationType.Scale)
        {
            transform.localScale = state;
        }
        else if (animationType == CurveAnimationType.Rotation)
        {
            transform.localEulerAngles = state;
        }
        else
        {
            transform.localPosition = state;
        }
    }
}
