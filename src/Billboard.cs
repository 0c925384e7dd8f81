/*
 * Caches the local player's camera once in Start. After each frame's movement, it copies the
 * camera's facing onto this transform.
 */
using UnityEngine;

// Aligns a transform with the local player's camera rotation.
public class Billboard : MonoBehaviour
{
    private Camera m_camera;

    // Get the local player camera.
    void Start()
    {
        // If there is no local player at Start, the label never turns.
        if(Player.localPlayer)
        {
            m_camera = Player.localPlayer.m_playerCamera.GetComponent<Camera>();
        }
    }
    // Face the same way as the camera.
    void LateUpdate()
    {
        if(m_camera)
        {
            transform.LookAt(transform.position + m_camera.transform.rotation * Vector3.forward, m_camera.transform.rotation * Vector3.up);
        }
    }
}
