/*
 * Drops each child of this object onto the map surface. The second pass, a frame later, also tilts
 * the child to match the ground.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CompoundPlacer : MonoBehaviour {
    public LayerMask mapMask;
	public void Go () {
        for (int i = 0; i < transform.childCount; i++) {
            PlaceObject(transform.GetChild(i).gameObject);
        }
        StartCoroutine(DelaySettle());
    }

    /// <summary>
    /// Runs after a frame, so children placed in the first pass have settled before the
    /// slope-aligned pass.
    /// </summary>
    IEnumerator DelaySettle() {
        yield return new WaitForSeconds(0);
        for (int i = 0; i < transform.childCount; i++)
        {
            PlaceObject(transform.GetChild(i).gameObject, true);
        }
    }

    public void PlaceObject(GameObject obje, bool setRot = false) {
        RaycastHit hit;
        // Casts from 100 units above the object straight down up to 1000 units against mapMask. On
        // a miss the object stays where it is.
        Physics.Raycast(new Ray(obje.transform.position + Vector3.up * 100, Vector3.down), out hit, 1000, mapMask);
        if (hit.transform)
        {
            obje.transform.position = hit.point + new Vector3(0,0.2f,0);
            if (setRot) {
                // Keeps the heading while following the slope: on flat ground the cross product
                // gives the object's forward.
                Vector3 dir = -Vector3.Cross(hit.normal, obje.transform.right);
                obje.transform.rotation = Quaternion.LookRotation(dir, hit.normal);
            }
        }
    }
}
