/*
 * Sets every loaded terrain's detail map to resolution 256 with 128 per patch.
 */
using UnityEngine;

public class TerrainOptimizer : MonoBehaviour
{

    public void Optimize()
    {
        Terrain[] terrains = FindObjectsOfType<Terrain>();
        foreach (var terrain in terrains)
        {
            terrain.terrainData.SetDetailResolution(256, 128);
        }
    }
}
