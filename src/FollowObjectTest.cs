/*
 * Places this object on target each Update. When dir is set, the offset is rotated but not scaled
 * by target. Otherwise TransformPoint also applies target's scale.
 */
using UnityEngine;

public class FollowObjectTest : MonoBehaviour
{
    public Vector3 offset;
    public Transform target;
    public bool dir;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(dir)
            transform.position = target.position + target.TransformDirection(offset);
        else
            transform.position = target.TransformPoint(offset);
    }
}
