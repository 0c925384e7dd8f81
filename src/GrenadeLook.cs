/*
 * Each frame, eases the rotation toward facing world left, at a rate that depends on frame time.
 */
using UnityEngine;

public class GrenadeLook : MonoBehaviour
{
    void Update()
    {
        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(Vector3.left),Time.deltaTime * 1);
    }
}
