/*
 * ExplodeShit spawns the mExplosion prefab at a raycast hit point, with its forward axis along the
 * surface normal.
 */
using UnityEngine;

public class ExplodeOnImpact : MonoBehaviour
{
    public GameObject mExplosion;

    // Use this for initialization
    void Start ()
    {
		
	}

    public void ExplodeShit(RaycastHit hit)
    {
        Quaternion rotation;
        rotation = new Quaternion();

        

        rotation.SetLookRotation(hit.normal);
        
        Instantiate(mExplosion, hit.point, rotation);
    }

    // Update is called once per frame
    void Update ()
    {
        
    }
}
