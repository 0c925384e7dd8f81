/*
 * Frame-rate independent smoothing helpers. Each one wraps a Unity Lerp or Slerp with blend factor
 * 1 - exp(-speed * dt), using either scaled or unscaled delta time.
 */
using UnityEngine;

public class FRILerp : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    //Deltatime strikes back
    public static Vector3 Lerp(Vector3 from, Vector3 target, float speed, bool useTimeScale = true)
    {
        // Exponentials multiply, so two frames of dt close the same share of the gap as one frame
        // of 2dt. With speed 10 at 60 fps, t is 1 - exp(-10/60), about 0.154, so about 15% of the
        // remaining distance is covered per frame. Speed 0 gives t of 0, so nothing moves.
        return Vector3.Lerp(from, target, 1-Mathf.Exp(-speed * (useTimeScale ? Time.deltaTime : Time.unscaledDeltaTime)));
    }

    /// <summary>
    /// For non-negative speed and dt the factor stays between 0 and 1, so this gives the same
    /// result as Lerp. A negative speed makes t negative and moves the value away from target.
    /// </summary>
    public static Vector3 LerpUnclamped(Vector3 from, Vector3 target, float speed, bool useTimeScale = true)
    {
        return Vector3.LerpUnclamped(from, target, 1 - Mathf.Exp(-speed * (useTimeScale ? Time.deltaTime : Time.unscaledDeltaTime)));
    }

    public static float Lerp(float from, float target, float speed, bool useTimeScale = true)
    {
        return Mathf.Lerp(from, target, 1 -  Mathf.Exp(-speed * (useTimeScale ? Time.deltaTime : Time.unscaledDeltaTime)));
    }

    public static float LerpUnclamped(float from, float target, float speed, bool useTimeScale = true)
    {
        return Mathf.LerpUnclamped(from, target, 1 -  Mathf.Exp(-speed * (useTimeScale ? Time.deltaTime : Time.unscaledDeltaTime)));
    }

    public static Vector3 Slerp(Vector3 from, Vector3 target, float speed, bool useTimeScale = true)
    {
        return Vector3.Slerp(from, target, 1f-Mathf.Exp(-speed * (useTimeScale ? Time.deltaTime : Time.unscaledDeltaTime)));
    }

    public static Vector3 SlerpUnclamped(Vector3 from, Vector3 target, float speed, bool useTimeScale = true)
    {
        return Vector3.SlerpUnclamped(from, target, 1f - Mathf.Exp(-speed * (useTimeScale ? Time.deltaTime : Time.unscaledDeltaTime)));
    }

    public static Quaternion Lerp(Quaternion from, Quaternion target, float speed, bool useTimeScale = true)
    {
        return Quaternion.Lerp(from, target, 1f - Mathf.Exp(-speed * (useTimeScale ? Time.deltaTime : Time.unscaledDeltaTime)));
    }

    public static Quaternion LerpUnclamped(Quaternion from, Quaternion target, float speed, bool useTimeScale = true)
    {
        return Quaternion.LerpUnclamped(from, target, 1f - Mathf.Exp(-speed * (useTimeScale ? Time.deltaTime : Time.unscaledDeltaTime)));
    }


}
