/*
 * Spins this object about its local axes while forward input is positive; speed grows by rot each
 * physics step and decays 1%, settling at 99 times rot.
 */
using UnityEngine;

public class Rotor : MonoBehaviour
{
    public Vector3 rot;
    Vector3 rotVel;
    GenericInputHandler input;
    // Start is called before the first frame update
    void Start()
    {
        input = GetComponentInParent<GenericInputHandler>();

    }
    private void FixedUpdate()
    {
        if (input.inputDirection.z > 0)
            rotVel += rot;
        rotVel *= 0.99f;
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(rotVel * Time.deltaTime, Space.Self);

    }

}
