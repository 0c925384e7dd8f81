/*
 * Finds a child camera on Awake and hides it until Init activates it. GoToPodium then places that
 * camera on the podium transform.
 */
using System;
using UnityEngine;

public class BattleCameraTAG : MonoBehaviour
{

    [SerializeField]
    private Transform m_PodiumPosition;

    private Camera m_Camera;

    private void Awake()
    {
        m_Camera = GetComponentInChildren<Camera>();

        if (m_Camera == null)
        {
            // Throws so that a prefab missing its camera fails immediately.
            throw new Exception("Cant find camera for battlecam");
        }

        m_Camera.gameObject.SetActive(false);

    }

    public void Init()
    {
        m_Camera.gameObject.SetActive(true);
    }

    public void GoToPodium()
    {
        // Requires m_PodiumPosition to be assigned in the inspector.
        m_Camera.transform.position = m_PodiumPosition.position;
        m_Camera.transform.rotation = m_PodiumPosition.rotation;
    }
}
