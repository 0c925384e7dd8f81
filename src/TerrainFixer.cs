/*
 * Inspector-driven tools that rework every Terrain in the scene. They move the terrain root,
 * overwrite grass detail prototypes and wind settings, replace ground layers, and run collision,
 * settling and smoothing passes on helper components. GetTerrains refreshes the cached terrains
 * array and is called first by FixGrass and FixTextures.
 */
using UnityEngine;

public class TerrainFixer : MonoBehaviour {
	public LayerMask terrainMask;
	public TreeReplacement[] treeReplacements;
	public float windSpeed = 0.2f;
	public float detailDensity = 1;
	public float minSize = 1;
	public float maxSize = 1;

	public Texture2D[] detailTextures;
	public Color[] detailColor;
	public float[] detailSizeMultiplier;

	public TerrainLayerReplacement[] groundLayers;
	public Color grassTint;
	public bool billboard;

	private Terrain[] terrains;


	public void FixTerrain() {
		Terrain theTerrain = FindObjectOfType<Terrain>();
		// Only the root of the first terrain found is moved, to the same -1024 x/z offset that
		// BuildWorld uses for chunk [0, 0].
		theTerrain.transform.root.transform.position = new Vector3(-1024, 98, -1024);
	}

	public void FixGrass() {
		GetTerrains();
		for (int i = 0; i < terrains.Length; i++) {
			// detailTextures, detailColor and detailSizeMultiplier are indexed by prototype, so
			// each needs at least as many entries as the terrain has detail prototypes.
			for (int j = 0; j < terrains[i].terrainData.detailPrototypes.Length; j++) {
				DetailPrototype[] prototypes = terrains[i].terrainData.detailPrototypes;
				prototypes[j].prototypeTexture = detailTextures[j];
				prototypes[j].dryColor = detailColor[j];
				// Multiplying a Color scales all four channels, so a dry value of 1.0 becomes a
				// healthy value of 0.98.
				prototypes[j].healthyColor = detailColor[j] * 0.98f;
				// For example, maxSize 1 with multiplier 1.5 gives a maximum height and width of
				// 1.5.
				prototypes[j].maxHeight = maxSize * detailSizeMultiplier[j];
				prototypes[j].maxWidth = maxSize * detailSizeMultiplier[j];
				prototypes[j].minHeight = minSize * detailSizeMultiplier[j];
				prototypes[j].minWidth = minSize * detailSizeMultiplier[j];
				prototypes[j].renderMode = billboard ? DetailRenderMode.GrassBillboard : DetailRenderMode.Grass;
				// The edited array is assigned back through the property so the terrain data takes
				// the changes.
				terrains[i].terrainData.detailPrototypes = prototypes;
			}

			// windSpeed sets both the grass wave strength and the wave amount.
			terrains[i].terrainData.wavingGrassStrength = windSpeed;
			terrains[i].terrainData.wavingGrassAmount = windSpeed;
			terrains[i].terrainData.wavingGrassTint = grassTint;
			terrains[i].detailObjectDensity = detailDensity;
		}
	}

	public void FixTrees() {
	}

	public void ReplaceLayer(Transform checkedTransform, TreeReplacement replacementLayer) {

	}

	public void FixTextures() {
		GetTerrains();

		for (int i = 0; i < terrains.Length; i++) {
			TerrainLayer[] layers = terrains[i].terrainData.terrainLayers;

			for (int j = 0; j < layers.Length; j++) {
				// Layers past the end of groundLayers, or whose entry has replace set to false,
				// keep their original TerrainLayer.
				if (j < groundLayers.Length && groundLayers[j].replace) {
					layers[j] = groundLayers[j].layer;
				}
			}

			terrains[i].terrainData.terrainLayers = layers;
		}
	}

	void GetTerrains() {
		terrains = FindObjectsOfType<Terrain>();
		for (int i = 0; i < terrains.Length; i++) {
			// As a side effect, every terrain is moved to layer 12.
			terrains[i].gameObject.layer = 12;
		}
	}

	public void FixCollision() {
		TerrainCollidable[] collidables = FindObjectsOfType<TerrainCollidable>();

		for (int i = 0; i < collidables.Length; i++) {
			// Collidables with moveAround set get four MoveAround calls before their single
			// Collide.
			if (collidables[i].moveAround) {
				collidables[i].MoveAround();
				collidables[i].MoveAround();
				collidables[i].MoveAround();
				collidables[i].MoveAround();
			}

			collidables[i].Collide();
		}
	}

	public void FixSettle() {
		// Calls Settle on every TerrainCollidable in the scene.
		TerrainCollidable[] collidables = FindObjectsOfType<TerrainCollidable>();

		foreach (TerrainCollidable collidable in collidables) {
			collidable.Settle();
		}
	}

	public void FixSmoothing() {
		// Calls Go on every SmoothTerrainUnderBuilding in the scene.
		SmoothTerrainUnderBuilding[] collidables = FindObjectsOfType<SmoothTerrainUnderBuilding>();

		foreach (SmoothTerrainUnderBuilding collidable in collidables) {
			collidable.Go();
		}
	}
}
