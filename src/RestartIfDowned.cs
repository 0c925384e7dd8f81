/*
 * Reloads the current scene as soon as the referenced PlayerDeath is down or dead, and cancels a
 * UILockedOutScreen if one is found. It runs only in the editor unless workOnBuild is set.
 */
using UnityEngine;

public class RestartIfDowned : MonoBehaviour
{
    public PlayerDeath death;
    public bool workOnBuild;
    private void LateUpdate()
    {
        if (!Application.isEditor && !workOnBuild)
        {
            return;
        }
        if (death.isDown || death.dead)
        {
            Application.LoadLevel(Application.loadedLevel);

            if (!FindObjectOfType<UILockedOutScreen>())
            {
                return;
            }
            if (FindObjectOfType<UILockedOutScreen>())
            {
                FindObjectOfType<UILockedOutScreen>().Cancel();
            }
        }
    }
}
