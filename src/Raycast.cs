/*
 * Each frame, casts a ray straight down up to 5000 units on mask and records the ground height
 * below, plus offset, and the surface normal. The AddOffset coroutine lowers that offset over
 * time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Raycast : MonoBehaviour
{
    public LayerMask mask;
    public float groundHeight;
    public Vector3 normal;
    float offset;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void LateUpdate()
    {
        RaycastHit hit;
        Physics.Raycast(new Ray(this.transform.position, Vector3.down), out hit, 5000, mask);  
        if(hit.transform)
        {
            groundHeight = hit.point.y + offset;
            normal = hit.normal;
        }
        else
        {
            // With no ground hit, a fixed height of 120 is used and normal keeps its previous
            // value.
            groundHeight = 120 + offset;
        }
    }

    public IEnumerator AddOffset()
    {
        while (offset > -70 && enabled)
        {
            // Drops by one unit per second, so offset reaches -70 after about 70 seconds unless
            // the component is disabled first.
            offset -= Time.deltaTime;
            yield return null;
        }
    }
}
