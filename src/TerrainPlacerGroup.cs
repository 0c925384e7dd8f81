/*
 * Marker component on the GameObjects that TerrainPlacer creates as group parents.
 */
using UnityEngine;

public class TerrainPlacerGroup : MonoBehaviour {
}
