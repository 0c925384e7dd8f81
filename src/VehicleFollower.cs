/*
 * Holds the Car it is assigned to, and at start caches the RigidbodyHolder and Sitting found on
 * itself or its parents.
 */
using UnityEngine;

public class VehicleFollower : MonoBehaviour
{
    public Car currentCar;

    private Sitting sitting;

    private RigidbodyHolder holder;

    private Vector3 lastPos;

    private void Start()
    {
        holder = base.transform.GetComponentInParent<RigidbodyHolder>();
        sitting = GetComponentInParent<Sitting>();
    }

    private void Update()
    {
    }

    private void FixedUpdate()
    {
    }

    internal void TouchGround()
    {
    }

    internal void TouchCar(Car car)
    {
    }
}
