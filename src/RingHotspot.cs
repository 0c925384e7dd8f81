/*
 * Empty component; Start and Update are defined but do nothing.
 */
using UnityEngine;

public class RingHotspot : MonoBehaviour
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
