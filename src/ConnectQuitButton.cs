/*
 * Empty MonoBehaviour with no fields or behaviour.
 */
using UnityEngine;

public class ConnectQuitButton : MonoBehaviour
{
    
}
