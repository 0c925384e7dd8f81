/*
 * Empty component with no fields or methods of its own.
 */
using Landfall.Network;
using UnityEngine;

public class ServerCommander : MonoBehaviour
{ 
}
