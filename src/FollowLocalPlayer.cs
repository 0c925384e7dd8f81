/*
 * Keeps this object on the local player's hip each LateUpdate, keeping its own height when lockY
 * is set. It waits until Player.localPlayer exists, caches the hip and skips the frame in which it
 * finds it.
 */
using UnityEngine;

public class FollowLocalPlayer : MonoBehaviour
{
    private Transform localPlayer;
    public bool lockY;

    void Start()
    {
        
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if(!localPlayer)
        {
            if(Player.localPlayer)
                localPlayer = Player.localPlayer.m_hip.transform;
            return;
        }
        if (lockY)
            transform.position = new Vector3(localPlayer.position.x, transform.position.y, localPlayer.position.z);
        else
            transform.position = localPlayer.position;
    }
}
