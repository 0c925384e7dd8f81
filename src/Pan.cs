/*
 * A component holding two Gear references, one for the helmet and one for the armor.
 */
using UnityEngine;

public class Pan : MonoBehaviour {

	public Gear helmet, armor;
}
