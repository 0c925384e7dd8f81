/*
 * In the editor, draws a magenta 128-by-128 wire box from the object's origin out along right and
 * forward, 400 units tall from the base.
 */
using UnityEngine;

public class ChunkComponenet : MonoBehaviour
{
    const int CHUNK_SIZE = 128;

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.magenta;

        Gizmos.DrawWireCube
        (
            transform.position + transform.right/2 * CHUNK_SIZE + transform.forward * CHUNK_SIZE/2 + transform.up * 200,
            transform.right * CHUNK_SIZE + transform.forward * CHUNK_SIZE + transform.up * 400
        );
    }
}
