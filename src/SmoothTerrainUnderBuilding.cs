/*
 * Flattens the heightmap of every terrain around this object to the object's height, then blends
 * back to the original ground along an animation curve. Go does the whole pass. It converts the
 * world position to heightmap indices, rewrites heights inside a square window clamped to the map,
 * and copies edge heights so neighbouring terrains still meet. Both horizontal axes are scaled by
 * size.x.
 */
using UnityEngine;

public class SmoothTerrainUnderBuilding : MonoBehaviour
{
    public Vector3 offset;
    /// <summary>
    /// Maps world distance from the centre to a blend weight. By default the weight is 1 (fully
    /// flat) out to 5 units and eases to 0 (original ground) by 7.5 units.
    /// </summary>
    public AnimationCurve curve = AnimationCurve.EaseInOut(5, 1, 7.5f, 0);
    public float rangeMultiplier = 1;
    public bool scaleWithLossyScale;
    Terrain[] terrains;

    public void Go()
    {

        terrains = FindObjectsOfType<Terrain>();

        for (int t = 0; t < terrains.Length; t++)
        {
            float[,] heights = terrains[t].terrainData.GetHeights(0, 0, terrains[t].terrainData.heightmapResolution, terrains[t].terrainData.heightmapResolution);
            // Converts the world offset to heightmap indices. For example, on a terrain 1000 units
            // wide at resolution 1025, a point 250 units in gives 250 / 1000 * 1025 = 256.25.
            Vector3 pixel = (transform.position + transform.TransformDirection(offset) - terrains[t].transform.position) / terrains[t].terrainData.size.x * terrains[t].terrainData.heightmapResolution;

            // Target height normalised to the 0..1 range of the terrain's height, the range
            // SetHeights expects.
            float height = (transform.position.y + offset.y);
            height -= terrains[t].transform.position.y;
            height /= terrains[t].terrainData.size.y;

            // Height arrays are indexed [z, x], so cx holds the world-z index and cz holds the
            // world-x index.
            int cx = Mathf.RoundToInt(pixel.z);
            int cz = Mathf.RoundToInt(pixel.x);

            // The radius is the time of the curve's last key, so the window covers the whole fade.
            // For example, 7.5 units on the terrain above rounds to 8 pixels each way.
            float range = curve.keys[curve.keys.Length - 1].time * rangeMultiplier;
            if (scaleWithLossyScale)
            {
                range *= transform.lossyScale.x;
            }
            int pixelRange = Mathf.RoundToInt(range / terrains[t].terrainData.size.x * terrains[t].terrainData.heightmapResolution);

            int StartX = cx - pixelRange;
            // Clamping keeps the window inside this terrain's heightmap when the building sits
            // near an edge.
            if (StartX < 0)
                StartX = 0;
            if (StartX >= terrains[t].terrainData.heightmapResolution)
                StartX = terrains[t].terrainData.heightmapResolution;

            int EndX = cx + pixelRange;
            if (EndX < 0)
                EndX = 0;
            if (EndX >= terrains[t].terrainData.heightmapResolution)
                EndX = terrains[t].terrainData.heightmapResolution;

            for (int x = StartX; x < EndX; x++)
            {
                int StartZ = cz - pixelRange;
                if (StartZ < 0)
                    StartZ = 0;
                if (StartZ >= terrains[t].terrainData.heightmapResolution)
                    StartZ = terrains[t].terrainData.heightmapResolution;

                int EndZ = cz + pixelRange;
                if (EndZ < 0)
                    EndZ = 0;
                if (EndZ >= terrains[t].terrainData.heightmapResolution)
                    EndZ = terrains[t].terrainData.heightmapResolution;

                for (int z = StartZ; z < EndZ; z++)
                {
                    // Converts the pixel distance back to world units and divides by the same
                    // multipliers applied to the range, so it matches the curve's time axis.
                    float Dist = Vector2.Distance(new Vector2(x, z), new Vector2(cx, cz));
                    Dist *= terrains[t].terrainData.size.x;
                    Dist /= terrains[t].terrainData.heightmapResolution;
                    Dist /= rangeMultiplier;

                    if (scaleWithLossyScale)
                    {
                        Dist /= transform.lossyScale.x;
                    }

                    // GetHeight returns a world height, so it is normalised before blending with
                    // the target.
                    float terrainHeight = terrains[t].terrainData.GetHeight(z, x) / terrains[t].terrainData.size.y;

                    heights[x, z] = Mathf.Lerp(terrainHeight, height, curve.Evaluate(Dist));

                }
            }

            terrains[t].terrainData.SetHeights(0, 0, heights);

            terrains[t].allowAutoConnect = true;
            // After each terrain changes, its shared edges are overwritten in both directions so
            // seams between tiles stay closed.
            if (terrains[t].leftNeighbor)
            {
                StitchToLeft(terrains[t], terrains[t].leftNeighbor);
            }
            if (terrains[t].rightNeighbor)
            {
                StitchToLeft(terrains[t].rightNeighbor, terrains[t]);
            }
            if (terrains[t].bottomNeighbor)
            {
                StitchToBottom(terrains[t], terrains[t].bottomNeighbor);
            }
            if (terrains[t].topNeighbor)
            {
                StitchToBottom(terrains[t].topNeighbor, terrains[t]);
            }
        }
    }

    public void RemoveDetails()
    {
        terrains = FindObjectsOfType<Terrain>();
    }

    /// <summary>
    /// Copies the left neighbour's last column of heights into this terrain's first column.
    /// </summary>
    public void StitchToLeft(Terrain terrain, Terrain leftNeighbor)
    {

        var thisTD = terrain.terrainData;
        int w = thisTD.heightmapResolution;
        var leftHeights = leftNeighbor.terrainData.GetHeights(w - 1, 0, 1, w);
        thisTD.SetHeights(0, 0, leftHeights);
    }

    /// <summary>
    /// Copies the bottom neighbour's top row of heights into this terrain's bottom row.
    /// </summary>
    public void StitchToBottom(Terrain terrain, Terrain bottomNeighbor)
    {

        var thisTD = terrain.terrainData;
        int w = thisTD.heightmapResolution;
        var leftHeights = bottomNeighbor.terrainData.GetHeights(0, w - 1, w, 1);
        thisTD.SetHeights(0, 0, leftHeights);
    }

}
