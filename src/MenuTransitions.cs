/*
 * Button handlers that switch the shared static menu state. Outside the main menu, the Go methods
 * also set Player.usingInterface, true for Options, Invite and Escape and false for Main. Before
 * opening a screen, they close the inventory under slightly different conditions.
 */
using UnityEngine;

public class MenuTransitions : MonoBehaviour
{
    [SerializeField] private bool m_isMainMenu;

    public void GoToOptions()
    {
        if (!Player.localPlayer || Player.IsInterface())
        {
            InventoryUI.SetState(false);
        }
        
        MenuState.CurrentMenuState = MenuState.TABGMenuState.Options;
        if (!m_isMainMenu) Player.usingInterface = true;
    }

    public void GoToMain()
    {
        MenuState.CurrentMenuState = MenuState.TABGMenuState.Main;
        if (!m_isMainMenu) Player.usingInterface = false;
    }

    public void GoToInvite()
    {
        if (!Player.localPlayer || Player.usingInterface)
        {
            InventoryUI.SetState(false);
        }
        MenuState.CurrentMenuState = MenuState.TABGMenuState.Invite;
        if (!m_isMainMenu) Player.usingInterface = true;
    }
    
    public void GoToEscape()
    {
        if (Player.usingInterface)
        {
            InventoryUI.SetState(false);
        }
        MenuState.CurrentMenuState = MenuState.TABGMenuState.Escape;
        if (!m_isMainMenu) Player.usingInterface = true;
    }

    /// <summary>
    /// Takes the enum's integer value: 0 Main, 1 Options, 2 Invite, 3 Escape. Choosing the open
    /// screen again returns to Main, so ToggleState(1) twice goes Options, then Main. It leaves
    /// usingInterface and the inventory untouched.
    /// </summary>
    public void ToggleState(int state)
    {
        if ((int) MenuState.CurrentMenuState == state)
        {
            MenuState.CurrentMenuState = MenuState.TABGMenuState.Main;
        }
        else
        {
            MenuState.CurrentMenuState = (MenuState.TABGMenuState)state;
        }
    }
}
