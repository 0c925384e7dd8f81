/*
 * Stop turns the object 180 degrees, then a frame later shifts it so its collider's bounds center
 * returns to where it was.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PDSOReverse : PDSO
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    public override void Stop()
    {
        StartCoroutine(DelayStop());
    }

    IEnumerator DelayStop()
    {
        Vector3 centerPos = GetComponent<Collider>().bounds.center;
        transform.Rotate(transform.right, 180f, Space.World);
        // The bounds are read one frame later, after the rotation has taken effect.
        yield return null;
        Vector3 diff = centerPos - GetComponent<Collider>().bounds.center;
        transform.position = transform.position + diff;
    }
}
