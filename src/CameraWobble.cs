/*
 * Each LateUpdate copies the target's world rotation into the local rotation, when a target is
 * set.
 */
using UnityEngine;

public class CameraWobble : MonoBehaviour
{
    public Transform target;

    private void Start()
    {
    }

    private void LateUpdate()
    {
        if (target)
        {
            base.transform.localRotation = target.rotation;
        }
    }
    
}
