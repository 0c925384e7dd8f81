/*
 * Serializable settings for one kind of placed object, with editor actions that apply them. The
 * actions work on every child of each terrain's first child whose name equals replaceWithName.
 * They can replace, collide, cull at random, sink by scale, or smooth the ground under it. Every
 * action first refreshes the terrain list through GetTerrains.
 */
using UnityEngine;

[System.Serializable]
public class TreeReplacement {
	public string replaceWithName = "";
	public string tag = "";
	public GameObject[] objectsToPlace;
	public float burrowAmmount;
	public bool collide;
	public bool moveAround;
	public int destructionPower;
	public float sizeMulti = 1;
	/// <summary>
	/// Defaults to a constant 1 over times 0 to 1.
	/// </summary>
	public AnimationCurve sizeCurve = AnimationCurve.Constant(0, 1, 1);
	public bool destroyOnOtherRoot;
	public float cullChance;
	public Vector3 collisionSize = new Vector3(5,5,5); 

	public Vector3 smoothingOffset;

	public Material[] randomMats;

	/// <summary>
	/// The default constant 0 means PlantMe leaves positions unchanged.
	/// </summary>
	public AnimationCurve moveDownPerScaleCurve = AnimationCurve.Constant(0, 1, 0);

	public float smoothingMultiplier = 1;

	/// <summary>
	/// This field is private, so Unity does not serialize it; each action fills it again.
	/// </summary>
	Terrain[] terrains;

	public void ReplaceMe() {
		GetTerrains();
		TerrainFixer fixer = GameObject.FindObjectOfType<TerrainFixer>();

		for (int t = 0; t < terrains.Length; t++) {
			// Each terrain must have a first child that holds its placed objects, the same child
			// that BuildWorld reads.
			for (int i = terrains[t].transform.GetChild(0).childCount - 1; i >= 0; i--) {
				fixer.ReplaceLayer(terrains[t].transform.GetChild(0).GetChild(i), this);
			}
		}
	}

	public void CollideMe() {
		GetTerrains();

		for (int t = 0; t < terrains.Length; t++) {
			for (int i = terrains[t].transform.GetChild(0).childCount - 1; i >= 0; i--) {
				Transform checkFor = terrains[t].transform.GetChild(0).GetChild(i);
				// Names must match exactly.
				if (checkFor.name == replaceWithName) {
					TerrainCollidable trunk = checkFor.GetComponent<TerrainCollidable>();

					if (trunk) {
						trunk.Collide();
					}
				}
			}
		}
	}

	public void Cull() {
		GetTerrains();
		for (int t = 0; t < terrains.Length; t++) {
			// The loop runs backwards so that destroying a child does not shift the indices still
			// to be visited.
			for (int i = terrains[t].transform.GetChild(0).childCount - 1; i >= 0; i--) {
				Transform checkFor = terrains[t].transform.GetChild(0).GetChild(i);
				// With cullChance 0.25, about a quarter of the matching objects are destroyed;
				// with 0, none are.
				if (checkFor.name == replaceWithName && Random.value < cullChance ){
					GameObject.DestroyImmediate(checkFor.gameObject);
				}
			}
		}
	}

	public void PlantMe() {
		GetTerrains();
		for (int t = 0; t < terrains.Length; t++) {
			for (int i = terrains[t].transform.GetChild(0).childCount - 1; i >= 0; i--) {
				Transform checkFor = terrains[t].transform.GetChild(0).GetChild(i);
				if (checkFor.name == replaceWithName) {
					// The sink depth comes from the x scale. For example, if the curve gives 0.5
					// at scale 2, the object moves 0.5 down.
					checkFor.position += Vector3.down * moveDownPerScaleCurve.Evaluate(checkFor.localScale.x);
				}
			}
		}
	}

	public void SmoothGroundForMe() {
		TerrainFixer fixer = GameObject.FindObjectOfType<TerrainFixer>();
		// The temporary smoother is added to the TerrainFixer's own GameObject. Moving
		// smooth.transform therefore moves that GameObject, which stays at the last match's
		// position.
		SmoothTerrainUnderBuilding smooth = fixer.gameObject.AddComponent<SmoothTerrainUnderBuilding>();
		smooth.rangeMultiplier = smoothingMultiplier;
		smooth.offset = smoothingOffset;

		GetTerrains();

		for (int t = 0; t < terrains.Length; t++) {
			for (int i = terrains[t].transform.GetChild(0).childCount - 1; i >= 0; i--) {
				Transform checkFor = terrains[t].transform.GetChild(0).GetChild(i);

				if (checkFor.name == replaceWithName) {
					smooth.transform.position = checkFor.position;
					smooth.Go();
				}
			}
		}

		// Only the temporary component is removed; the GameObject it was added to stays.
		GameObject.DestroyImmediate(smooth);
	}

	void GetTerrains() {
		terrains = GameObject.FindObjectsOfType<Terrain>();

		for (int i = 0; i < terrains.Length; i++) {
			terrains[i].gameObject.layer = 12;
		}
	}
}
