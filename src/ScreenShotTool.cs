/*
 * Screenshot mode: B toggles a pause in which the first child, a movable camera rig, appears
 * behind the local player's camera and the inventory UI is hidden. The arrow keys cycle through
 * all child cameras, with one active at a time.
 */
using UnityEngine;

public class ScreenShotTool : MonoBehaviour
{
    bool isTakingScreenShot;
    GameObject movementObject;
    Camera[] cams;
    int currentCam;
    InventoryUI ui;
    // Start is called before the first frame update
    void Start()
    {
        movementObject = transform.GetChild(0).gameObject;

        // Includes inactive cameras; exactly one is left active, starting with index 0.
        cams = GetComponentsInChildren<Camera>(true);
        DisableAllCams();
        EnableCam();
        ui = FindObjectOfType<InventoryUI>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.B))
        {
            isTakingScreenShot = !isTakingScreenShot;
            ChangeState();
        }

        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            DisableAllCams();
            currentCam--;

            // Wraps around, so with 3 cameras left from 0 goes to 2 and right from 2 goes to 0.
            if (currentCam < 0)
            {
                currentCam = cams.Length - 1;
            }
            EnableCam();
        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            DisableAllCams();
            currentCam++;

            if (currentCam >= cams.Length)
            {
                currentCam = 0;
            }
            EnableCam();
        }
    }

    void ChangeState()
    {
        if (isTakingScreenShot)
        {
            // A time scale of 0 freezes scaled-time code while the shot is set up.
            Time.timeScale = 0;
            movementObject.SetActive(true);
            // The rig is placed 5 units back from the player camera, along the rig's own forward.
            movementObject.transform.position = Player.localPlayer.m_playerCamera.transform.position - (movementObject.transform.forward*5);
            ui.gameObject.SetActive(false);
        }
        else
        {
            Time.timeScale = 1;
            movementObject.SetActive(false);
            ui.gameObject.SetActive(true);
        }
    }

    void EnableCam()
    {
        cams[currentCam].gameObject.SetActive(true);
    }

    void DisableAllCams()
    {
        for (int i = 0; i < cams.Length; i++)
        {
            cams[i].gameObject.SetActive(false);
        }
    }
}
