/*
 * Component carrying a NetworkGun reference, settable only within this class, plus chunk
 * coordinates.
 */
using UnityEngine;

namespace Landfall.Network
{
    public class ServerNetworkGun : MonoBehaviour
    {
        public NetworkGun NetGun { get; private set; }
        public int ChunkPositionX;
        public int ChunkPositionZ;
    }
}
