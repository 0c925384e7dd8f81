/*
 * Keeps three independent chunk grids (world, mid and props) loaded around the local player's
 * camera. Awake sizes all three grids to the same map, and each frame the camera's position is fed
 * to each grid, which enters and leaves chunks as the camera crosses chunk borders. ResetStream
 * unloads everything so the next frame loads the neighbourhood from scratch.
 */
using UnityEngine;

using System;

//Handles streaming of the game
public class SoltanixStreaming : MonoBehaviour
{
    public static SoltanixStreaming instance;

    public int mapSize = 2048;
    
    public SoltanixChunker worldChunks;
    public SoltanixChunker midChunks;
    public SoltanixChunker propChunks;

    Transform playerCam;

    public Action<bool> toggleChunkAction;
    private void Awake()
    {
        // The grids are built in Awake, so other code can register objects with them from its own
        // Start.
        instance = this;
        worldChunks.Init(mapSize);
        midChunks.Init(mapSize);
        propChunks.Init(mapSize);

    }

    public void SetNewCamera(Transform cam)
    {
        playerCam = cam;

    }

    // Update is called once per frame
    void Update()
    {
        // The camera is found lazily from the local player unless SetNewCamera already supplied
        // one; until either exists, no streaming happens.
        if(playerCam == null)
        {
            if(Player.localPlayer == null)
            {
                return;
            }

            playerCam = Player.localPlayer.m_playerCamera.transform;

            if(playerCam == null)
            {
                return;
            }
        }



        // All three grids get the same position, but each has its own chunk count and so its own
        // chunk size.
        worldChunks.ChunkUpdate(playerCam.transform.position);
        propChunks.ChunkUpdate(playerCam.transform.position);
        midChunks.ChunkUpdate(playerCam.transform.position);
        
    }


    /// <summary>
    /// Calling SetNewCamera and then ResetStream makes the next Update reload around the new
    /// camera.
    /// </summary>
    public void ResetStream()
    {
        worldChunks.Reset();
        propChunks.Reset();
        midChunks.Reset();
    }
}
