/*
 * UpdateMe sets local scale to target's local scale times m; the scale changes only when it is
 * called.
 */
using UnityEngine;

public class FollowScale : MonoBehaviour
{
    public Transform target;
    public float lerpSpeed;
    public float m = 1f;

    void Start()
    {
        
    }

    public void UpdateMe()
    {
        transform.localScale = target.localScale * m;
    }
}
