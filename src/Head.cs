/*
 * Empty component with no data or behaviour; it only marks its GameObject.
 */
using UnityEngine;

public class Head : MonoBehaviour
{
    
}
