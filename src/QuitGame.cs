/*
 * Component whose public Quit method closes the application, for example from a button.
 */
using UnityEngine;

public class QuitGame : MonoBehaviour
{
    public void Quit()
    {
        Application.Quit();
    }
}
