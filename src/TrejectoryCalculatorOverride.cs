/*
 * Per-object values that replace the calculator's launch settings; gravity multiplies instead.
 */
using UnityEngine;

public class TrejectoryCalculatorOverride : MonoBehaviour
{
    public float forwardForce;

    public float upForce;

    public float bounceDrag;

    public float gravity = 1f;

    public float stopThreshold = 1f;

    public float radius = 0.1f;
}
