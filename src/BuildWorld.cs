/*
 * Lays out a 16 by 16 grid of chunk GameObjects centred on the world origin and registers each one
 * with a new ChunkingSystem. It then links every Terrain in the scene to the 2 by 2 block of
 * chunks it covers, using the last three characters of the terrain's name. Finally it reparents
 * the trees under each terrain's first child to the chunk that holds their world position.
 * Progress lines build up in one string that is logged once at the end.
 */
using UnityEngine;

public class BuildWorld : MonoBehaviour {
	const int CHUNK_SIZE = 128;
	const int WORLD_SIZE = 2048;
	/// <summary>
	/// 2048 / 128 gives 16 chunks per side, so there are 256 chunks in total.
	/// </summary>
	const int CHUNK_AMOUNT = (WORLD_SIZE / CHUNK_SIZE);

	public void Build() {
	}

	void Chunk() {
		string message = "STARTING CHUNKING" + System.Environment.NewLine;

		// Subtracting (1024, 0, 1024) centres the grid: chunk [0, 0] sits at (-1024, 0, -1024) and
		// chunk [15, 15] at (896, 0, 896).
		Vector3 offset = new Vector3(WORLD_SIZE / 2, 0, WORLD_SIZE / 2);

		// Create new Chunking system
		GameObject newObject = new GameObject("CHUNKING SYSTEM");
		ChunkingSystem chunkingSystem = newObject.AddComponent<ChunkingSystem>();

		// Register All Chunks
		chunkingSystem.SetupChunks();

		// Setup chunk's gameobjects
		for (int x = 0; x < CHUNK_AMOUNT; x++) {
			for (int y = 0; y < CHUNK_AMOUNT; y++) {
				// Setup Chunk gameobject
				GameObject chunk = new GameObject(string.Format("Chunk[{0}, {1}]", x, y));
				chunk.transform.position = new Vector3(x * CHUNK_SIZE, 0, y * CHUNK_SIZE) - offset;
				message += string.Format("Created Chunk[{0}, {1}]", x, y) + System.Environment.NewLine;

				// Add to system
				chunkingSystem.SetChunk(x, y, new ChunkingSystem.Chunk(chunk.transform));
				chunk.AddComponent<ChunkComponenet>();
			}
		}


		Terrain[] terrains = FindObjectsOfType<Terrain>();
		message += System.Environment.NewLine;
		for (int i = 0; i < terrains.Length; i++) {
			string chunkName = terrains[i].gameObject.name;
			// The name must end in digit, underscore, digit. For example, a name ending "3_5"
			// splits into xID 3 and yID 5.
			chunkName = chunkName.Substring(chunkName.Length - 3);


			int xID;
			if (!int.TryParse(chunkName.Split('_')[0], out xID)) {
				Debug.LogError("BUILDING WORLD FAILED. Parsing terrain chunk [" + chunkName + "] failed.");
				// An unparsable name stops the whole pass, so later terrains are skipped and the
				// progress log is never printed.
				return;
			}

			int yID;
			if (!int.TryParse(chunkName.Split('_')[1], out yID)) {
				Debug.LogError("BUILDING WORLD FAILED. Parsing terrain chunk [" + chunkName + "] failed.");
				return;
			}
			// Each terrain spans two chunks per axis, so terrain 3_5 is assigned to chunks (6,10),
			// (6,11), (7,10) and (7,11).
			xID *= 2;
			yID *= 2;

			for (int x = 0; x < 2; x++) {
				for (int y = 0; y < 2; y++) {
					int x2 = xID + x;
					int y2 = yID + y;
					ChunkingSystem.Chunk newChunk = chunkingSystem.GetChunk(x2, y2);
					newChunk.Terrain = terrains[i].transform;
					// The chunk fetched by GetChunk is changed and then written back with
					// SetChunk.
					chunkingSystem.SetChunk(x2, y2, newChunk);
				}
			}

			message += "Loading Terrain Chunk[" + chunkName + "]" + System.Environment.NewLine;
			Transform trees = terrains[i].transform.GetChild(0);
			// The loop walks backwards because changing a tree's parent removes it from trees,
			// which would shift the indices still to be visited.
			for (int j = trees.childCount - 1; j >= 0; j--) {
				Transform currentTree = trees.GetChild(j);
				Vector2Int chunkID = chunkingSystem.GetChunkIDFromWorldPos(currentTree.position);
				currentTree.parent = chunkingSystem.GetChunk(chunkID.x, chunkID.y).ChunkParent;
			}
		}

		Debug.Log(message);
	}
}
