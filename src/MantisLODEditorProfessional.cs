/*
 * Empty MonoBehaviour with no fields or methods; it serves only as a component attached to a
 * GameObject.
 */
using UnityEngine;

public class MantisLODEditorProfessional : MonoBehaviour
{
}
