/*
 * An empty component, usable only as a marker on objects.
 */
using UnityEngine;

public class ServerWeapon : MonoBehaviour
{
}
