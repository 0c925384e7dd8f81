/*
 * Holds a PlayerDeath reference, and its Update does nothing.
 */
using UnityEngine;

public class PlayerDeathDebugger : MonoBehaviour
{
    public PlayerDeath m_playerDeath;

    void Update()
    {
        
    }
}
