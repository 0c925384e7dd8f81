/*
 * Empty marker; Holding finds the left hand's rigidbody by searching for it.
 */
using UnityEngine;

public class HandLeft : MonoBehaviour
{
    
}
