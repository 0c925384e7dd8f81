/*
 * Declares a subclass of MCS_RemoveTris that adds and overrides nothing.
 */
using UnityEngine;
using MeshCombineStudio;

public class MCS_RemoveTrisBelowSurface : MCS_RemoveTris
{
	
}
