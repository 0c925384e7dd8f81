/*
 * Empty component with no members; attaching it is its only effect.
 */
using UnityEngine;

public class LegLeft : MonoBehaviour
{
    
}
