/*
 * Empty component with no fields or behaviour; attaching it only adds its type to a GameObject.
 */
using UnityEngine;

public class HouseInterior : MonoBehaviour
{
}
