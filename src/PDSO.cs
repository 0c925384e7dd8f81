/*
 * Base class with empty Start and Update; subclasses override Stop, which does nothing here.
 */
using UnityEngine;

public class PDSO : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public virtual void Stop()
    {
        
    }
}
