/*
 * Declares a component whose Start and Update are both empty, so it does nothing per frame.
 */
using UnityEngine;

public class GroundMover : MonoBehaviour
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
