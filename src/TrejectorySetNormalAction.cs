/*
 * On each collision reported by the parent calculator, turns this object so its up matches the
 * surface normal, then invokes eventToCall.
 */
using UnityEngine;
using UnityEngine.Events;

public class TrejectorySetNormalAction : MonoBehaviour
{
    public UnityEvent eventToCall;

    private void Awake()
    {
        GetComponentInParent<TrejectoryCalculator>().collideAction += Collide;
    }

    private void Collide(Vector3 normal)
    {
        Vector3 vector = Vector3.Cross(base.transform.right, normal);
        base.transform.rotation = Quaternion.LookRotation(vector, normal);
        eventToCall.Invoke();
    }
}
