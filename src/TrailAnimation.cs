/*
 * Draws a two-point line from parent to this object each frame, with the width set by curve at the
 * seconds since Start; without a parent, the first point stays where it was.
 */
using UnityEngine;

public class TrailAnimation : MonoBehaviour
{
    private LineRenderer trail;

    private float counter;

    public AnimationCurve curve;

    public Transform parent;

    void Start()
    {
        trail = GetComponent<LineRenderer>();
    }

    void LateUpdate()
    {
        counter += Time.deltaTime;

        trail.widthMultiplier = curve.Evaluate(counter);

        if(parent)
        {
            trail.SetPosition(0, parent.transform.position);
        }       
        trail.SetPosition(1, transform.position);
    }
}
