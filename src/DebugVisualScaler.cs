/*
 * Removes itself in Awake, so its Start and Update never run.
 */
using UnityEngine;

public class DebugVisualScaler : MonoBehaviour
{
    float m_currentCameraSize = -1f;

    Camera m_camera;
    ServerCameraMovement m_cameraMovement;

    void Awake()
    {
        Destroy(this);
    }

    void Start()
    {
        
    }

    void Update()
    {
    }
}
