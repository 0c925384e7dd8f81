/*
 * Shows obj only while the menu is in the Invite state, checking each LateUpdate so it follows
 * state changes made earlier in the frame.
 */
using UnityEngine;


public class TransitionInvite : MonoBehaviour
{
    public GameObject obj;

    void Start()
    {

    }

    void LateUpdate()
    {
        if (MenuState.CurrentMenuState == MenuState.TABGMenuState.Invite)
        {
            obj.SetActive(true);
        }
        else
        {
            obj.SetActive(false);
        }


    }
}
