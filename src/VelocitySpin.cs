/*
 * Spins and scales the object along two curves driven by its age. Each frame the timer advances by
 * the frame time, capped at 0.02 s.
 */
using UnityEngine;

public class VelocitySpin : MonoBehaviour
{
    public float multiplier = 1f;

    public Vector3 rotation;

    public AnimationCurve curve;

    public AnimationCurve scaleCurve;

    private float counter;

    private void Start()
    {
    }

    private void Update()
    {
        float delta = Mathf.Clamp(Time.deltaTime, 0f, 0.02f);
        counter += delta;
        // The factor of 60 makes rotation mean degrees per frame at 60 fps. For example, rotation
        // 2, multiplier 1 and a curve value of 1 turn about 120 degrees a second.
        base.transform.Rotate(rotation * multiplier * curve.Evaluate(counter) * delta * 60f, Space.Self);
        base.transform.localScale = Vector3.one * scaleCurve.Evaluate(counter);
    }
}
