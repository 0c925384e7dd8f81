/*
 * Toggles the in-game menu on Escape or after SetEscape. Main and Options go to the escape menu,
 * and Escape goes back to main. While the minimap is open nothing happens, and a pending SetEscape
 * stays set until the minimap closes.
 */
using UnityEngine;

public class InGameMenuTransitions : MonoBehaviour
{
    private MenuTransitions transitions;
    private bool randomEsc;

    private void Start()
    {
        this.transitions = base.GetComponent<MenuTransitions>();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) || this.randomEsc)
        {
            if (!Landfall.Network.MapHandler.isMiniMap)
            {
                this.randomEsc = false;
                if (MenuState.CurrentMenuState == MenuState.TABGMenuState.Main)
                {
                    this.transitions.GoToEscape();
                    return;
                }
                if (MenuState.CurrentMenuState == MenuState.TABGMenuState.Options)
                {
                    this.transitions.GoToEscape();
                    return;
                }
                else if (MenuState.CurrentMenuState == MenuState.TABGMenuState.Escape)
                {
                    Debug.Log("Escape!");
                    this.transitions.GoToMain();
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Lets other code request the same transition as the Escape key on the next Update.
    /// </summary>
    public void SetEscape()
    {
        this.randomEsc = true;
    }
}
