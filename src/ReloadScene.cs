/*
 * Returns to the menu by loading scene 0 and resetting chat, menu state and menu clock. Reload
 * runs the registered callback first. A static flag survives the load, so a ReloadScene Update in
 * the new scene starts a coroutine that frees and shows the cursor after one unscaled second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ReloadScene : MonoBehaviour
{
    static System.Action OnReloadAction;
    static bool lockMouse;
    float lockMouseAfterSec = 1;
    IEnumerator LockMouse(float delay) 
    {
        float counter = 0;
        while (counter < delay) 
        {
            // Unscaled time keeps the delay running even when timeScale is zero.
            counter += Time.unscaledDeltaTime;
            yield return null;
        }
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

    public void Reload() 
    {
        if (OnReloadAction != null) 
        {
            OnReloadAction();
        }
        LoadIt();
    }

    static void LoadIt() 
    {
        TABGChat.inChat = false;
        SceneManager.LoadScene(0);
        MenuState.CurrentMenuState = MenuState.TABGMenuState.Main;
        MenuClock.CurrentTime = 0;
        lockMouse = true;
    }

    /// <summary>
    /// Skips the OnReloadAction callback that Reload runs.
    /// </summary>
    public static void LoadMenuSceneNow() 
    {
        Debug.Log("Loading menu");
        LoadIt();
    }

    public static void AddOnReloadAction(System.Action a) 
    {
        // Replaces any earlier action, so only one callback is kept.
        OnReloadAction = a;
    }

    void Update()
    {
        if (lockMouse) 
        {
            // Cleared first, so only one coroutine starts per load even with several instances.
            lockMouse = false;
            StartCoroutine(LockMouse(lockMouseAfterSec));
        }
    }
}
