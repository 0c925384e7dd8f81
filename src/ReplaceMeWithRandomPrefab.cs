/*
 * Has no members and adds no behaviour to its object.
 */
using UnityEngine;

public class ReplaceMeWithRandomPrefab : MonoBehaviour
{
}
