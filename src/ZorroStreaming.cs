/*
 * An empty streaming component, plus a helper that multiplies two vectors axis by axis.
 */
using UnityEngine;


public class ZorroStreaming : MonoBehaviour
{
}


public static class ZorroMath
{

    public static Vector3 MultiplyVectors(Vector3 a, Vector3 b)
    {
        return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
    }
}
