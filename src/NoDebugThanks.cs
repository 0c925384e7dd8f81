/*
 * Hides the developer console every frame while stopIt stays true.
 */
using UnityEngine;


public class NoDebugThanks : MonoBehaviour
{
    bool stopIt = true;

    // Update is called once per frame
    void Update()
    {
        if (stopIt)
            Debug.developerConsoleVisible = false;
    }
}
