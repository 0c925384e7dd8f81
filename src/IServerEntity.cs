/*
 * An object the server tracks in its chunk grid, such as a weapon lying in the world.
 */
public interface IServerEntity
{
    ChunkDataServer GetChunkPosition();
}
