/*
 * Pushes the object forward each frame through the sibling MoveTransform, with a force read from a
 * curve over the time since start.
 */
using UnityEngine;

public class MoveTransformAcceleration : MonoBehaviour
{
    public AnimationCurve forceAddCurve;
    MoveTransform move;
    float t;

    // Use this for initialization
    void Start()
    {
        move = GetComponent<MoveTransform>();
    }

    // Update is called once per frame
    void Update()
    {
        t += Time.deltaTime;
        move.AddForceForward(forceAddCurve.Evaluate(t) * Time.deltaTime);
    }
}
