/*
 * Stores a 16-by-16 grid of chunk parents and terrains for a 2048-unit world centred on the
 * origin. It also maps world positions to grid cells.
 */
using UnityEngine;


public class ChunkingSystem : MonoBehaviour
{
    const int CHUNK_SIZE = 128;
    const int WORLD_SIZE = 2048;
    /// <summary>
    /// WORLD_SIZE / CHUNK_SIZE = 16 cells per side; CHUNK_COUNT is 16 × 16.
    /// </summary>
    const int CHUNK_AMOUNT = 16;
    const int CHUNK_COUNT = 256;

    [System.Serializable]
    public struct Chunk
    {
        public Transform ChunkParent;
        public Transform Terrain;

        public Chunk(Transform chunkParent)
        {
            ChunkParent = chunkParent;
            Terrain = null;
        }
    }

    public Chunk[] SerializedChunks;

    public void SetupChunks()
    {
        SerializedChunks = new Chunk[CHUNK_COUNT];
    }
    /// <summary>
    /// Flattened index x × 16 + y, so (2, 3) is slot 35.
    /// </summary>
    public void SetChunk(int x, int y, Chunk newChunkData)
    {
        SerializedChunks[x * CHUNK_AMOUNT + y] = newChunkData;
    }

    public Chunk GetChunk(int x, int y)
    {
        return SerializedChunks[x * CHUNK_AMOUNT + y];
    }

    /// <summary>
    /// Shifts by half the world so −1024 maps to 0, then floors and clamps. For (100, 0, −2000): x
    /// gives 1124 / 128 = 8.78, so 8; z gives −976 / 128 = −7.6, floored to −8 and clamped to 0.
    /// </summary>
    public Vector2Int GetChunkIDFromWorldPos(Vector3 pos)
    {
        Vector3 fakeChunkHalf = new Vector3(WORLD_SIZE / 2, 0, WORLD_SIZE / 2); //To turn the unity coordinate system into local grid space 
        pos += fakeChunkHalf;

        pos /= CHUNK_SIZE; //Divide to get local chunk ID
        int xID = Mathf.FloorToInt(pos.x);
        int zID = Mathf.FloorToInt(pos.z);

        int clampedX = Mathf.Clamp(xID, 0, CHUNK_AMOUNT - 1);
        zID = Mathf.Clamp(zID, 0, CHUNK_AMOUNT - 1);

        return new Vector2Int(clampedX, zID);

    }

    /// <summary>
    /// Every slot needs both transforms set, otherwise this throws.
    /// </summary>
    void Awake ()
    {
        for (int i = 0; i < SerializedChunks.Length; i++)
        {
            SerializedChunks[i].ChunkParent.gameObject.SetActive(false);
            SerializedChunks[i].Terrain.gameObject.SetActive(false);
        } //Set all shit to false at first
    }

    // Update is called once per frame
    void Update ()
    {

    }
}
