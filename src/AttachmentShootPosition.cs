/*
 * Holds a single inspector flag, removeMuzzle, on its object.
 */
using UnityEngine;

public class AttachmentShootPosition : MonoBehaviour
{
  public bool removeMuzzle;
}
