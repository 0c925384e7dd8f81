/*
 * Animates a TrailRenderer's width and its start and end colours along curves over `time` seconds,
 * starting again each time the object is enabled.
 */
using UnityEngine;

public class TrailRendererOverTime : MonoBehaviour
{
    private TrailRenderer trailRenderer;
    public float time = 2.0f;
    public Gradient gradient;
    public Gradient gradient2;
    public AnimationCurve curve;

    private float counter;

    void Awake()
    {
        trailRenderer = GetComponent<TrailRenderer>();
    }

    private void OnEnable()
    {
        // Resetting here restarts the animation on every enable.
        counter = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // The counter reaches 1 after `time` seconds; with time 2 it is 0.5 after one second. It
        // keeps growing past 1, where gradients clamp and the curve follows its wrap mode.
        counter += Time.deltaTime / time;
        trailRenderer.widthMultiplier = curve.Evaluate(counter);
        trailRenderer.startColor = gradient.Evaluate(counter);
        trailRenderer.endColor = gradient2.Evaluate(counter);
    }
}
