/*
 * Records the road points at the two ends of one generated chain of segments.
 */
using UnityEngine;

public class Road : MonoBehaviour
{
    public GameObject firstPoint;
    public GameObject lastPoint;
}
