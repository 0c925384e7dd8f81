/*
 * Where a server entity sits in the server's chunk grid; entities with no chunk give the default.
 */
public struct ChunkDataServer
{
}
