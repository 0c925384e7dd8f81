/*
 * Empty component with no members; it contributes only by being attached.
 */
using UnityEngine;

public class LeftHandPos : MonoBehaviour
{
    
}
