/*
 * Springs this object's uniform scale back toward its starting x scale, or 1 when force1Scale is
 * set, using unscaled time; AddForce kicks the scale velocity to start a wobble.
 */
using UnityEngine;

public class ScaleJiggle : MonoBehaviour
{
    /// <summary>
    /// scale to jiggle around
    /// </summary>
    float startScale;
    float scaleVelocity;
    public float drag = 0.7f;

    public bool force1Scale;
    public float multiplier = 1;
    // Start is called before the first frame update
    void Start()
    {
        startScale = transform.localScale.x;
        if (force1Scale)
        {
            startScale = 1;
        }
    }
    // Update is called once per frame
    void Update()
    {
        float delta = Mathf.Clamp(Time.unscaledDeltaTime, 0, 0.03f);
        /// <summary>
        /// deltascale
        /// </summary>
        float deltaError = (startScale - transform.localScale.x) * 500;
        scaleVelocity += deltaError * delta;
        scaleVelocity *= drag;
        transform.localScale += Vector3.one * scaleVelocity * delta * multiplier;
    }

    public void AddForce(float force)
    {
        scaleVelocity += force * 1;
    }
}
