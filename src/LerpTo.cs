/*
 * Each frame moves toward target by speed × deltaTime of the remaining gap, about 8% at speed 5
 * and 60 frames per second.
 */
using UnityEngine;

public class LerpTo : MonoBehaviour
{
    public Transform target;
    public float speed = 5f;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = Vector3.Lerp(transform.position, target.position, Time.deltaTime * speed);
    }
}
