/*
 * An empty component: it has no logic in its start or frame hooks, only its presence on an object.
 */
using UnityEngine;

public class IsSticky : MonoBehaviour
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
