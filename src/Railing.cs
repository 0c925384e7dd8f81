/*
 * Marks a weapon's scope rail: Weapon hides it when it wakes, and Gun shows it again when the gun
 * carries a scope.
 */
using UnityEngine;

public class Railing : MonoBehaviour
{
}
