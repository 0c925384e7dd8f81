/*
 * Builds one instance of prefab for each existing child, placed at a fixed offset from that child
 * and set up as a ChunkObject that is active when the player is far away. Instances from an
 * earlier run are destroyed first. The new ones are recorded in lods so that the next run can
 * remove them.
 */
using System.Collections.Generic;
using UnityEngine;

public class GenerateLODMeshes : MonoBehaviour
{
    public GameObject prefab;

    [HideInInspector]
    public List<GameObject> lods = new List<GameObject>();

    public void GenerateLODMehes()
    {
        if (lods != null)
        {
            foreach (GameObject go in lods)
            {
                if (go)
                {
                    // DestroyImmediate removes the old instances at once, so they are not counted
                    // among the children below.
                    DestroyImmediate(go.gameObject);
                }
            }
            lods.Clear();
        }

        // The count is fixed before the loop because each new instance is also parented here and
        // would otherwise be looped over too.
        for (int i = 0, n = transform.childCount; i < n; ++i)
        {
            Transform newlod = Instantiate(prefab, transform).transform;
            newlod.transform.position = transform.GetChild(i).position + new Vector3(128, 92, 128);
            ChunkObject chunkObject = newlod.gameObject.AddComponent<ChunkObject>();
            chunkObject.isTerrain = false;
            chunkObject.chunkingBehaviour = ChunkObject.ChunkingBehaviour.ActiveWhenPlayerFar;
            chunkObject.chunkType = ChunkObject.ChunkType.World;
            lods.Add(newlod.gameObject);
        }
    }
}
