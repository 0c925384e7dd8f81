/*
 * Builds up a collision score from impacts with objects outside this character's own hierarchy.
 * First contact adds half the relative speed, and each physics step of touching adds a tenth.
 * Update decays the score toward zero, by about 10% per frame at 60 fps.
 */
using UnityEngine;

public class HeadCollisionHandler : MonoBehaviour
{
    public float collisionValue;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        collisionValue = Mathf.Lerp(collisionValue, 0, Time.deltaTime * 6);
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.transform.root == transform.root)
        {
            return;
        }
        collisionValue += collision.relativeVelocity.magnitude * 0.5f;
    }
    void OnCollisionStay(Collision collision)
    {
        if (collision.transform.root == transform.root)
        {
            return;
        }
        collisionValue += collision.relativeVelocity.magnitude * 0.1f;
    }
}
