/*
 * Empty marker; Holding finds the right hand's rigidbody by searching for it.
 */
using UnityEngine;

public class HandRight : MonoBehaviour
{
    
}
