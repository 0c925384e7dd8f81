/*
 * A moving part of a gun, such as a slide or bolt, that kicks back when the gun fires. Each
 * PlayRecoilAnimation restarts the kick: the part sits at its start position plus movement times
 * the curve's value, scaled by the recoil multiplier, until the curve ends.
 */
using System.Collections;
using UnityEngine;

public class MovingWeaponPart : MonoBehaviour
{
    public Vector3 movement;

    public AnimationCurve curve;

    public float animationSpeed = 1f;

    private Vector3 m_StartPosition;

    private void Start()
    {
        m_StartPosition = transform.localPosition;
    }

    public void PlayRecoilAnimation(float multiplier)
    {
        StopAllCoroutines();
        StartCoroutine(Kick(multiplier));
    }

    private IEnumerator Kick(float multiplier)
    {
        float end = curve.keys[curve.length - 1].time;
        for (float t = 0f; t < end; t += Time.deltaTime * animationSpeed)
        {
            transform.localPosition = m_StartPosition + movement * curve.Evaluate(t) * multiplier;
            yield return null;
        }
        transform.localPosition = m_StartPosition + movement * curve.Evaluate(end) * multiplier;
    }
}
