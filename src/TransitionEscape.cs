/*
 * Shows obj only while the menu is in the Escape state, checking each LateUpdate so it follows
 * state changes made earlier in the frame.
 */
using UnityEngine;


public class TransitionEscape : MonoBehaviour
{
    public GameObject obj;

    void Start()
    {

    }

    void LateUpdate()
    {
        if (MenuState.CurrentMenuState == MenuState.TABGMenuState.Escape)
        {
            obj.SetActive(true);
        }
        else
        {
            obj.SetActive(false);
        }


    }
}
