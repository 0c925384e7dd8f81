/*
 * At start, gives this object's Rigidbody a single torque impulse in a random direction, no
 * stronger than amount.
 */
using UnityEngine;

public class AddRandomTorque : MonoBehaviour
{
    public float amount;
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Rigidbody>().AddTorque(Random.insideUnitSphere * amount, ForceMode.Impulse);
    }


}
