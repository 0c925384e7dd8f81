/*
 * Registers this object with the scene's SoltanixStreaming at startup, in the world, mid or prop
 * chunk grid picked by chunkType. The streaming system then calls Enter and Exit to toggle the
 * object.
 */
using UnityEngine;

public class ChunkObject : MonoBehaviour
{
    public enum ChunkType
    {
        World,
        Mid,
        Prop
    };

    public enum ChunkingBehaviour
    {
        ActiveWhenPlayerClose,
        ActiveWhenPlayerFar
    };

    public ChunkingBehaviour chunkingBehaviour;
    public ChunkType chunkType;
    public bool isTerrain;

    private void Start()
    {
        SoltanixStreaming streamingObject = SoltanixStreaming.instance;

        if (streamingObject == null)
        {
            Debug.LogError("There is no streaming object in this scene, please advise...");
            return;
        }

        if (chunkType == ChunkType.World)
        {
            if (isTerrain)
            {
                // Terrain is registered at its centre rather than its corner. With chunksSize 128,
                // a terrain at x = 0, z = 0 is filed under (64, 64).
                streamingObject.worldChunks.AddObject(this, new Vector2(transform.position.x + (streamingObject.worldChunks.chunksSize * 0.5f), transform.position.z + (streamingObject.worldChunks.chunksSize * 0.5f)));
            }
            else
            {
                streamingObject.worldChunks.AddObject(this, new Vector2(transform.position.x, transform.position.z));
            }
        }

        if (chunkType == ChunkType.Mid)
        {
            streamingObject.midChunks.AddObject(this, new Vector2(transform.position.x, transform.position.z));
        }

        if (chunkType == ChunkType.Prop)
        {
            streamingObject.propChunks.AddObject(this, new Vector2(transform.position.x, transform.position.z));
        }
    }

    /// <summary>
    /// Close-activated objects switch off on leaving, and far-activated ones switch on.
    /// </summary>
    public virtual void Exit()
    {
        gameObject.SetActive((chunkingBehaviour == ChunkingBehaviour.ActiveWhenPlayerClose) ? false : true);
    }

    /// <summary>
    /// The mirror of Exit: close-activated objects switch on, far-activated ones switch off.
    /// </summary>
    public virtual void Enter()
    {
        gameObject.SetActive((chunkingBehaviour == ChunkingBehaviour.ActiveWhenPlayerClose) ? true : false);
    }
}
