/*
 * Marks parts of a pickup that fake physics while the item is live; Pickup.SpawnStrip removes it
 * together with the other physics parts from loot that lies still.
 */
using UnityEngine;

public class PhysicsFaker : MonoBehaviour
{
}
