/*
 * Shows obj only while the menu is in the Main state, checking each LateUpdate so it follows state
 * changes made earlier in the frame.
 */
using UnityEngine;


public class TransitionMain : MonoBehaviour
{
    public GameObject obj;

    void Start()
    {

    }

    void LateUpdate()
    {
        if (MenuState.CurrentMenuState == MenuState.TABGMenuState.Main)
        {
            obj.SetActive(true);
        }
        else
        {
            obj.SetActive(false);
        }


    }
}
