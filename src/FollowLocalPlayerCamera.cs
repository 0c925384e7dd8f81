/*
 * Copies the local player's camera rotation and/or position each LateUpdate, as chosen by rot and
 * pos. The player is cached on the first frame it exists, and that frame is skipped.
 */
using UnityEngine;

public class FollowLocalPlayerCamera : MonoBehaviour
{
    private Player localPlayer;
    public bool rot, pos;

    void Start()
    {
        
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if (!localPlayer)
        {
            if (Player.localPlayer)
                localPlayer = Player.localPlayer;
            return;
        }
        if(rot)
            transform.rotation = localPlayer.m_playerCamera.transform.rotation;
        if(pos)
            transform.position = localPlayer.m_playerCamera.transform.position;

    }
}
