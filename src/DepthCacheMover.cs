/*
 * Keeps the Crest ocean depth cache near the local or spectated player. It recentres the cache and
 * repopulates it once the player's hip is more than 35 units away horizontally.
 */
using UnityEngine;
using Crest;

public class DepthCacheMover : MonoBehaviour
{
    public OceanDepthCache depthCache;

    void Update()
    {
        Player player = Player.localPlayer;
        if (!player)
        {
            player = Player.spectatingPlayer;
        }
        if (!player)
        {
            return;
        }
        Vector3 playerPos = transform.position;
        // Both points are set to the same height, 109, so only horizontal distance counts.
        playerPos.y = 109;

        Vector3 hipPos = player.Hip.transform.position;
        hipPos.y = 109;

        // Repopulating only after a 35-unit move avoids rebuilding the cache every frame.
        if (Vector3.Distance(playerPos, hipPos) > 35)
        {
            transform.position = hipPos;
            depthCache.PopulateCache();
        }
    }
}
