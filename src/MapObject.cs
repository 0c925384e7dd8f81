/*
 * Empty internal MonoBehaviour with no members, usable only as a component on a GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

internal class MapObject : MonoBehaviour
{
}
