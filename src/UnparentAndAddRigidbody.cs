/*
 * DoThing detaches the object, keeping its world pose, and adds a Rigidbody with the configured
 * mass so physics takes over.
 */
using UnityEngine;

public class UnparentAndAddRigidbody : MonoBehaviour
{
    public float rigidbodyMass = 2f;

    public void DoThing()
    {
        transform.parent = null;
        var rigidbody = gameObject.AddComponent<Rigidbody>();
        rigidbody.mass = rigidbodyMass;
    }
}
