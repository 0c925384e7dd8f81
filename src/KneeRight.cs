/*
 * Empty component with no members; being attached is its only effect.
 */
using UnityEngine;

public class KneeRight : MonoBehaviour
{
    
}
