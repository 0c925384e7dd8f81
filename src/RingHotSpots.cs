/*
 * Empty component with no behaviour; its Start and Update are blank.
 */
using UnityEngine;

public class RingHotSpots : MonoBehaviour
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
