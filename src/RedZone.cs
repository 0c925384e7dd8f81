/*
 * Adds no behaviour; its Start and Update methods are empty.
 */
using UnityEngine;

public class RedZone : MonoBehaviour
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
