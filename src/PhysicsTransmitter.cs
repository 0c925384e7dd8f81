using UnityEngine;


//Marks an object as a physics transmitter
public class PhysicsTransmitter : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
