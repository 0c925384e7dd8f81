/*
 * Empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class ScaleWobble : MonoBehaviour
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
