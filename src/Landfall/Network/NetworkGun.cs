/*
 * Pairs a Pickup with an index and a unique identifier as a server entity, reading its position
 * from the pickup's transform.
 */
using UnityEngine;

namespace Landfall.Network
{
    public class NetworkGun : IServerEntity
    {
        public Vector3 GunPosition { get => PickUpGun.transform.position; }
        public Pickup PickUpGun { get; private set; }
        public int GunIndex { get; private set; }
        public int GunUniqueIdentifier { get; private set; }

        public NetworkGun(Pickup p, int i, int u)
        {
            PickUpGun = p;
            GunIndex = i;
            GunUniqueIdentifier = u;
        }

        /// <summary>
        /// Returns the default ChunkDataServer value and does not use GunPosition.
        /// </summary>
        public ChunkDataServer GetChunkPosition()
        {
            return default(ChunkDataServer);
        }
    }
}
