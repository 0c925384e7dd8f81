/*
 * On a collision with another root hierarchy, at most once per 0.1 seconds, moves the particle
 * system to the first contact point, facing along its normal, and plays it.
 */
using UnityEngine;

public class CollisionParticle : MonoBehaviour
{
    public ParticleSystem part;
    float counter;

    void Update()
    {
        counter += Time.deltaTime;
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.transform.root == transform.root)
        {
            return;
        }
        if (counter < 0.1f)
        {
            return;
        }
        counter = 0;
        part.transform.position = collision.contacts[0].point;
        part.transform.rotation = Quaternion.LookRotation(collision.contacts[0].normal);
        part.Play();
    }

}
