/*
 * A serializable pair: a terrain layer, and whether FixTextures should put it in place of the
 * layer at the same index.
 */
using UnityEngine;

[System.Serializable]
public class TerrainLayerReplacement {
	public bool replace;
	public TerrainLayer layer;
}
