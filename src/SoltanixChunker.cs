/*
 * Splits a square map centred on the world origin into a numberOfChunks by numberOfChunks grid of
 * pieces. It keeps loaded only the 3x3 block of chunks around the player. ChunkUpdate turns the
 * player's x and z into a chunk id; when the id changes, pieces that are newly in range are
 * entered and pieces that are out of range are left. Init must run before any other call, since it
 * sets chunksSize and allocates the grid.
 */
using System.Collections.Generic;
using UnityEngine;


//Handles the streaming of objects between chunks on a map
[System.Serializable]
public class SoltanixChunker
{



    /// <summary>
    /// These are the chunks entered last time, compared by reference with the new neighbourhood to
    /// find which chunks to enter and which to leave.
    /// </summary>
    List<SoltanixChunkPiece> loadedChunks = new List<SoltanixChunkPiece>();
    Vector2Int lastChunkID;

    [HideInInspector]
    public float chunksSize;

    /// <summary>
    /// Changing this count after Init leaves the existing grid at its old size.
    /// </summary>
    public int numberOfChunks = 8;



    public SoltanixChunkPiece[,] chunks;



    public void ChunkUpdate(Vector3 playerPos)
    {
        // World z goes into the Vector2's y, so grid y runs along world z.
        Vector2Int newChunk = GetIdFromWorldPos(new Vector2(playerPos.x, playerPos.z));



        // The neighbourhood is only recomputed when the player crosses into another chunk id, not
        // every frame.
        if (newChunk != lastChunkID)
        {
            List<SoltanixChunkPiece> adjecentChunks = GetAdjecentChunks(newChunk);

            


            for (int i = 0; i < adjecentChunks.Count; i++)
            {
                // Chunks already loaded stay untouched, so their objects are not entered twice.
                if (!loadedChunks.Contains(adjecentChunks[i]))
                {
                    
                    adjecentChunks[i].EnterChunk();
                }
            }



            for (int i = 0; i < loadedChunks.Count; i++)
            {
                if (!adjecentChunks.Contains(loadedChunks[i]))
                {
                    
                    loadedChunks[i].LeaveChunk();
                }
            }


            // The new neighbourhood replaces the loaded list only after both passes, because the
            // second pass still needs the old list.
            loadedChunks = adjecentChunks;

        }


        lastChunkID = newChunk;

    }


    public List<SoltanixChunkPiece> GetAdjecentChunks(Vector2Int cords)
    {

        // Clamping means a player outside the map keeps the nearest edge neighbourhood loaded
        // instead of indexing outside the grid.
        int x = Mathf.Clamp(cords.x, 0, numberOfChunks - 1);
        int y = Mathf.Clamp(cords.y, 0, numberOfChunks - 1);

        int xMinus = x - 1;
        int xPlus = x + 1;

        int yMinus = y - 1;
        int yPlus = y + 1;



        List<SoltanixChunkPiece> adjecentChunks = new List<SoltanixChunkPiece>();



        // Each neighbour is added only if it lies inside the grid, giving 4 chunks at a corner, 6
        // on an edge and 9 inside: id (0,0) yields (0,0), (1,0), (0,1) and (1,1).
        if (xMinus >= 0 && yMinus >= 0) adjecentChunks.Add(getChunkFromId(xMinus, yMinus));
        if (x >= 0 && yMinus >= 0) adjecentChunks.Add(getChunkFromId(x, yMinus));
        if (xPlus < numberOfChunks && yMinus >= 0) adjecentChunks.Add(getChunkFromId(xPlus, yMinus));

        if (xMinus >= 0 && y >= 0) adjecentChunks.Add(getChunkFromId(xMinus, y));
        adjecentChunks.Add(getChunkFromId(x, y));
        if (xPlus < numberOfChunks && y >= 0) adjecentChunks.Add(getChunkFromId(xPlus, y));

        if (xMinus >= 0 && yPlus < numberOfChunks) adjecentChunks.Add(getChunkFromId(xMinus, yPlus));
        if (x >= 0 && yPlus < numberOfChunks) adjecentChunks.Add(getChunkFromId(x, yPlus));
        if (xPlus < numberOfChunks && yPlus < numberOfChunks) adjecentChunks.Add(getChunkFromId(xPlus, yPlus));


        return adjecentChunks;
    }

    public void Init(int mapSize)
    {

        // Example: a mapSize of 2048 with 8 chunks gives chunks 256 units wide, and the map spans
        // -1024 to 1024 on x and z.
        chunksSize = (float)mapSize / numberOfChunks;

        // When the grid already exists, allocation is skipped, so a second Init keeps chunk
        // contents and worldPos but still recomputes chunksSize.
        if (chunks == null)
        {
            chunks = new SoltanixChunkPiece[numberOfChunks, numberOfChunks];
            for (int x = 0; x < chunks.GetLength(0); x++)
            {
                for (int y = 0; y < chunks.GetLength(1); y++)
                {
                    chunks[x, y] = new SoltanixChunkPiece();
                    chunks[x, y].worldPos = GetWorldPosFromId(new Vector2Int(x, y));
                }
            }
        }

    }


    /// <summary>
    /// There is no bounds check here; callers pass ids already clamped or range-checked.
    /// </summary>
    public SoltanixChunkPiece getChunkFromId(int x, int y)
    {
        
        return chunks[x, y];
    }

    public SoltanixChunkPiece getChunkFromId(Vector2Int cords)
    {
        return getChunkFromId(cords.x, cords.y);
    }

    internal void AddObject(ChunkObject objectToAdd, Vector2 pos)
    {
        Vector2Int id = GetIdFromWorldPos(pos);

        // The grid is square, so comparing y with dimension 0 and x with dimension 1 gives the
        // same limits.
        if(id.y >= chunks.GetLength(0) || id.x >= chunks.GetLength(1))
        {
            Debug.Log("You are trying to chunk an object outside of the map");
            return;
        }
        if(id.y < 0 || id.x < 0)
        {
            Debug.Log("You are trying to chunk an object outside of the map");
            return;
        }

        // The id is only used after both range checks, so the array lookup cannot go out of range.
        if (chunks[id.x, id.y].chunkObjects != null)
        {
            chunks[id.x, id.y].AddObject(objectToAdd);
        }
        else
        {
            Debug.Log("You are trying to add an object to a chunk with a null object list");
        }
        
    }


    public Vector3 GetWorldPosFromId(Vector2Int id)
    {

        // Shifts the id so the grid is centred on the origin, scales it to world units, then adds
        // half a chunk to reach the centre: with 256-unit chunks and 8 per side, id 4 gives 128
        // and id 0 gives -896.
        Vector2 pos = (Vector2)id;

        pos.x -= (numberOfChunks * 0.5f);
        pos.y -= (numberOfChunks * 0.5f);



        pos.x *= chunksSize;
        pos.y *= chunksSize;
        

        pos.x += chunksSize * 0.5f;
        pos.y += chunksSize * 0.5f;



        return new Vector3(pos.x, 0f, pos.y);
    }

    public Vector2Int GetIdFromWorldPos(Vector2 pos)
    {

        // This is the inverse of GetWorldPosFromId: subtract half a chunk, shift so the map's
        // corner is at 0, then round to whole chunks.
        float totalSize = chunksSize * numberOfChunks;

        pos.x -= chunksSize * 0.5f;
        pos.y -= chunksSize * 0.5f;

        pos.x += totalSize * 0.5f;
        pos.y += totalSize * 0.5f;



        Vector2Int id = Vector2Int.zero;


        // With 256-unit chunks, x = 100 gives (100 - 128 + 1024) / 256 = 3.89, which rounds to 4.
        // Exactly on a border the value ends in .5, and Mathf.RoundToInt goes to the even id.
        id.x = Mathf.RoundToInt(pos.x / chunksSize);
        id.y = Mathf.RoundToInt(pos.y / chunksSize);
        return id;

    }

    public void Reset()
    {

        for (int i = 0; i < loadedChunks.Count; i++)
        {
            loadedChunks[i].LeaveChunk();
        }
        loadedChunks.Clear();


        // This id lies outside any grid, so the next ChunkUpdate always sees a change and loads
        // the neighbourhood again.
        lastChunkID = new Vector2Int(-1000, -1000);

    }



}
