/*
 * Has no behavior: Start and Update are empty.
 */
using UnityEngine;

public class OnEnableEvent : MonoBehaviour
{
   
    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
