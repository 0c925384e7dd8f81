/*
 * Each frame, turns this object to face its starting forward direction flattened onto the
 * horizontal plane, which removes any pitch or roll.
 */
using UnityEngine;

public class AlwaysLookUp : MonoBehaviour
{
    Vector3 startRot;
    // Start is called before the first frame update
    void Start()
    {
        startRot = transform.forward;
        startRot.y = 0;

    }

    // Update is called once per frame
    void Update()
    {
        transform.rotation = Quaternion.LookRotation(startRot);        
    }
}
