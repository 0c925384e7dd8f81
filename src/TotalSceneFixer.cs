/*
 * Declares an empty component with no fields or behavior.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class TotalSceneFixer : MonoBehaviour
{
}
