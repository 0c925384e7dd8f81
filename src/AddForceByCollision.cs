/*
 * While touching an object on layer 9, pushes the rigidbody along the first contact normal. The
 * push is scaled by the magnitude of impactForceSum and by amout, and is applied on entry and on
 * every stay frame.
 */
using UnityEngine;

public class AddForceByCollision : MonoBehaviour {

    public Rigidbody rig;

    public float amout;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnCollisionEnter(Collision collision)
    {
        Collide(collision);
    }

    void OnCollisionStay(Collision collision)
    {
        Collide(collision);
    }

    void Collide(Collision collision)
    {
        if(collision.gameObject.layer != 9)
        {
            return;
        }

        rig.AddForce(collision.contacts[0].normal * collision.impactForceSum.magnitude * amout, ForceMode.Acceleration);
    }
}
