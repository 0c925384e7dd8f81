/*
 * Every frame, frees and shows the cursor while the menu is in Options, and locks and hides it in
 * every other state.
 */
using UnityEngine;

public class RemoveMouseWhenNotInOptions : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (MenuState.CurrentMenuState == MenuState.TABGMenuState.Options)
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }
        else 
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }
    }
}
