/*
 * An empty MonoBehaviour with no fields or methods of its own.
 */
using UnityEngine;

namespace Landfall.Network
{
    public class ServerNetworkVehicle : MonoBehaviour
    {
    }
}
