/*
 * Empty component with no members; attaching it is all it contributes.
 */
using UnityEngine;

public class KneeLeft : MonoBehaviour
{
     
}
