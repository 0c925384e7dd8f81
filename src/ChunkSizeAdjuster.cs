/*
 * Holds a serialized chunk size, 256 by default, editable in the inspector.
 */
using UnityEngine;

public class ChunkSizeAdjuster : MonoBehaviour
{
    [SerializeField]
    private float m_chunkSize = 256;
}
