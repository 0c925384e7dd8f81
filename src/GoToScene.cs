/*
 * Loads a scene by name, calling GoOffline first when goOffline is set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GoToScene : MonoBehaviour
{
    public string sceneName = "";
    public bool goOffline;
    public void GoToSceneByName()
    {
        if (goOffline)
        {
            Landfall.Network.PhotonServerConnector.GoOffline();
        }
        SceneManager.LoadScene(sceneName);
    }
}
