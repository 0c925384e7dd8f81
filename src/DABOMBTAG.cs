/*
 * Empty component that other code can only find by its type.
 */
using UnityEngine;

public class DABOMBTAG : MonoBehaviour
{
}
