/*
 * Marks a named area of the map (a point of interest); map tools gather these to draw them.
 */
using UnityEngine;

public class TABG_Area : MonoBehaviour
{
}
