/*
 * Copies the LOD0 terrain streamer's grid position into public fields every LateUpdate. Start
 * finds the streamer by the GameObject name "Terrain_LOD0_Streamer", which must exist.
 */
using UnityEngine;

public class PlayerStreamData : MonoBehaviour
{
    private Streamer m_terrainLOD0Streamer;

    public int PositionX;
    public int PositionY;
    public int PositionZ;

    private void Start()
    {
        m_terrainLOD0Streamer = GameObject.Find("Terrain_LOD0_Streamer").GetComponent<Streamer>();
    }

    private void LateUpdate()
    {
        PositionX = m_terrainLOD0Streamer.PositionX;
        PositionY = m_terrainLOD0Streamer.PositionY;
        PositionZ = m_terrainLOD0Streamer.PositionZ;
    }
}
