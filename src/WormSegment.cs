/*
 * Marks the segment of the drop vehicle that SpawnDropperSegments copies to build the chain.
 */
using UnityEngine;

public class WormSegment : MonoBehaviour
{
}
