/*
 * Sets this object's tag in Awake to MainCamera or Untagged, depending on the mainCamera flag.
 */
using UnityEngine;

public class SetMainCamera : MonoBehaviour
{
    public bool mainCamera;

    private void Awake()
    {
        if (mainCamera)
        {
            base.gameObject.tag = "MainCamera";
        }
        else
        {
            base.gameObject.tag = "Untagged";
        }
    }
}
