/*
 * Holds the streamed objects of one chunk, plus the chunk's centre in world space. EnterChunk and
 * LeaveChunk pass the state change to every live object, and SoltanixChunker decides when to call
 * them.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SoltanixChunkPiece 
{
    public List<ChunkObject> chunkObjects = new List<ChunkObject>();
    public Vector3 worldPos;

    public void AddObject(ChunkObject newObj)
    {
        if(newObj == null)
        {
            Debug.LogError("TRYING TO AD NUL OBJECT TO THE CHUNK STREAMING");
            return;
        }
        chunkObjects.Add(newObj);
        // A newly added object is put in its exited state at once, even while this chunk is
        // entered; it next gets Enter when the chunk is entered again.
        newObj.Exit();
    }

    public void EnterChunk()
    {
        
        for (int i = 0; i < chunkObjects.Count; i++)
        {
            // Destroyed or missing entries stay in the list and are skipped on each pass.
            if (chunkObjects[i] == null) continue;
            chunkObjects[i].Enter();
        }
    }

    public void LeaveChunk()
    {
        

        for (int i = 0; i < chunkObjects.Count; i++)
        {
            if (chunkObjects[i] == null) continue;
            chunkObjects[i].Exit();
        }
    }
}
