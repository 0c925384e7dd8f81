/*
 * Enables the scope camera only when it is turned on for the local player; TurnOff always disables
 * it.
 */
using UnityEngine;

public class ScopeCam : MonoBehaviour
{

    Camera m_camera;
    private void Awake()
    {
        m_camera = GetComponent<Camera>();
    }

    public void TurnOn(Player player)
    {
        if (Player.localPlayer != player) return;

        m_camera.enabled = true;
    }

    public void TurnOff()
    {
        m_camera.enabled = false;
    }
}
