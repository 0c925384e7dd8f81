/*
 * Marks a wheel as grounded whenever it touches, on enter or stay, something outside its own root
 * object while active.
 */
using System.Collections.Generic;
using UnityEngine;

public class WheelCollisionChecker : MonoBehaviour
{
    HasControl hasControl;
    Sitting sitting;
    List<Rigidbody> m_rigidbodies;
    Car car;
    Wheel wheel;
    public bool active = true;
    public bool rightWheel = true;

    // Use this for initialization
    void Start()
    {
        wheel = GetComponent<Wheel>();
        car = transform.root.GetComponentInChildren<Car>();
        sitting = GetComponentInParent<Sitting>();
        hasControl = transform.root.GetComponent<HasControl>();
    }

    private void OnCollisionStay(Collision collision)
    {
        Collide(collision);
    }

    private void OnCollisionEnter(Collision collision)
    {
        Collide(collision);
    }

    void Collide(Collision collision)
    {
        // Contacts with the vehicle's own colliders are ignored.
        if (collision.transform.root == transform.root)
        {
            return;
        }
        if (!active) return;

        wheel.groundAmount = 1;
        wheel.sinceGrounded = 0;
        wheel.isActive = true;
    }
}
