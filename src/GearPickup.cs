/*
 * Holds the Gear that this pickup gives.
 */
using UnityEngine;

public class GearPickup : MonoBehaviour
{
	public Gear gear;
}
