/*
 * Plays a procedural recoil kick on the object's local position. Each PlayRecoilAnimation call
 * starts its own coroutine, which moves the transform along a kick direction scaled by an
 * animation curve.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ADS : MonoBehaviour
{
    public Vector3 recoilMovement;
    public Vector3 randomRecoilMovement;
    public float animationSpeed = 1;
    public AnimationCurve curve;
    private Vector3 startPosition;
    void Start()
    {
        startPosition = transform.localPosition;
    }

    void Update()
    {

    }

    public void PlayRecoilAnimation(float multiplier)
    {
        StartCoroutine(ApplyRecoil(multiplier));
    }

    IEnumerator ApplyRecoil(float multiplier)
    {
        float counter = 0.0f;
        float lastValue = curve.Evaluate(0);
        float animtionTime = curve.keys[curve.length - 1].time;
        // The random jitter is drawn once per shot, so a single kick keeps one direction for its
        // whole run.
        Vector3 t = recoilMovement + new Vector3(Random.Range(-this.randomRecoilMovement.x, randomRecoilMovement.x), Random.Range(-this.randomRecoilMovement.y, randomRecoilMovement.y), Random.Range(-this.randomRecoilMovement.z, randomRecoilMovement.z));
        while (counter < animtionTime)
        {
            counter += Time.deltaTime * animationSpeed;

            if (counter > animtionTime)
            {
                counter = animtionTime;
            }

            // Only the change in curve value since the previous frame is applied, so overlapping
            // kicks add together. Because time is clamped to the last key, a curve going 0 to 1
            // and back to 0 ends exactly at the starting position.
            float offset = curve.Evaluate(counter) - lastValue;

            lastValue = curve.Evaluate(counter);

            transform.localPosition += offset * t * 0.001f * multiplier; ;

            yield return null;
        }
    }
}
