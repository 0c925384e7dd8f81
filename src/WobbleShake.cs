/*
 * Makes a damped spring wobble on this transform for camera shake. FixedUpdate pulls the
 * transform's forward and up back toward world forward and up, adding to an angular velocity.
 * LateUpdate damps that velocity and applies it as rotation. AddShake and AddShakeWorld push
 * impulses into the same velocity, scaled down with distance from the camera found under this
 * object's root.
 */
using UnityEngine;

public class WobbleShake : MonoBehaviour
{
    public Vector3 velocity = Vector3.zero;
    Camera mainCam;
    public float friction = 0.9f;
    public float movementMultiplier = 10f;
    void Start()
    {
        mainCam = transform.root.GetComponentInChildren<Camera>();
    }

    void LateUpdate()
    {
        // Damping is applied per frame, not per physics step.
        velocity *= friction;
        // Caps the time step at 0.02 s, so a long frame can't fling the rotation.
        transform.Rotate(velocity * 70f * Mathf.Clamp(Time.deltaTime, 0f, .02f), Space.World);
    }

    private void FixedUpdate()
    {
        Vector3 target = Vector3.forward;
        // The axis comes from the cross product and the strength from the angle in degrees. The
        // pull grows with how far the transform is tilted.
        Vector3 forwardTorque = Vector3.Cross(transform.forward, target).normalized * Vector3.Angle(transform.forward, target);
        target = Vector3.up;
        Vector3 upTorque = Vector3.Cross(transform.up, target).normalized * Vector3.Angle(transform.up, target);

        velocity += (forwardTorque + upTorque) * movementMultiplier * 40f * Time.fixedDeltaTime;
        // Slowly brings friction back to 0.7 after a shake has changed it.
        friction = Mathf.Lerp(friction, .7f, Time.fixedDeltaTime * 1f);
    }

    public void AddShake(Vector3 shake, float newFriction, Vector3 position, float rangeMultiplier = 1f)
    {
        if (!mainCam) return;
        // A range multiplier of 0 sets the source 2 units in front of the camera. With the 25-unit
        // minimum range the result is about 0.92.
        if (rangeMultiplier == 0f) position = mainCam.transform.position + (mainCam.transform.forward * 2f);
        // Swaps x and y, so horizontal shake becomes pitch and vertical shake becomes yaw.
        Vector3 localShake = new Vector3(-shake.y, shake.x, shake.z);
        // The new friction replaces the current one only if it lies further from the 0.7 rest
        // value.
        if (Mathf.Abs(newFriction - 0.7f) > Mathf.Abs(friction - 0.7f)) friction = newFriction;
        float multiplier = 1f;
        // A zero position means no falloff: the full shake is applied.
        if (position != Vector3.zero) multiplier = GetMultiplier(position, 25f * (1f + shake.magnitude * rangeMultiplier * 0.1f));
        velocity += localShake * multiplier;
    }

    public void AddShakeWorld(Vector3 shake, float newFriction, Vector3 position, float rangeMultiplier = 1f)
    {
        if (!mainCam) return;
        if (rangeMultiplier == 0f) position = mainCam.transform.position + (mainCam.transform.forward * 2f);
        // Rotates the vector by the camera's rotation. Its length stays the same, so the range
        // below comes out as in AddShake.
        shake = mainCam.transform.TransformDirection(shake);
        // Pitch is never positive and roll is always zero.
        Vector3 localShake = new Vector3(-Mathf.Abs(shake.z + shake.y), -shake.x, 0f);
        if (Mathf.Abs(newFriction - 0.7f) > Mathf.Abs(friction - 0.7f)) friction = newFriction;
        float multiplier = 1f;
        if (position != Vector3.zero) multiplier = GetMultiplier(position, 25f * (1f + shake.magnitude * rangeMultiplier * 0.1f));
        velocity += localShake * multiplier;
    }

    float GetMultiplier(Vector3 pos, float max)
    {
        // Linear falloff. With shake magnitude 10 and range multiplier 1, max is 50, so a source
        // 20 units away gives (50 − 20) / 50 = 0.6. Sources 50 units or more away give 0.
        return Mathf.Clamp((max - Vector3.Distance(pos, mainCam.transform.position)) / max, 0f, 1f);
    }
}
