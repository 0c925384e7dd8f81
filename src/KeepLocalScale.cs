/*
 * Each LateUpdate divides the starting local scale by the parent's x scale, e.g. halving it under
 * a parent scaled 2.
 */
using UnityEngine;

public class KeepLocalScale : MonoBehaviour
{
    Vector3 startScale;

    private void Start()
    {
        startScale = transform.localScale;
    }

    private void LateUpdate()
    {
        transform.localScale = startScale / transform.parent.localScale.x;
    }

}
