/*
 * Draws a one-unit red line upward from the object every frame, each kept for five seconds.
 */
using UnityEngine;

public class DebugPosition : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
		
	}

    private void Update()
    {
        Debug.DrawLine(transform.position, transform.position + Vector3.up, Color.red, 5);
    }
}
