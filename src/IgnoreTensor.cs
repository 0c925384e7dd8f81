using UnityEngine;

public class IgnoreTensor : MonoBehaviour
{
    Rigidbody rig;
    // Start is called before the first frame update
    void Start()
    {
        rig = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        rig.centerOfMass = Vector3.zero;
    }
}
