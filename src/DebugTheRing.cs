/*
 * Page Up switches this object's Player to the outside-ring materials, and Page Down switches it
 * back.
 */
using UnityEngine;

public class DebugTheRing : MonoBehaviour {
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.PageUp))
        {
            RingPlayerMaterialHandler.SwitchToOutsideRing(GetComponent<Player>());
        }
        if (Input.GetKeyDown(KeyCode.PageDown))
        {
            RingPlayerMaterialHandler.SwitchToNormal(GetComponent<Player>());
        }
    }
}
