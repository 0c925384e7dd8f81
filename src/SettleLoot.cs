/*
 * Converts LootTAG markers into LootTagPos components, then places a loot-spot prefab on the
 * surface beneath each marker.
 */
using UnityEngine;
using Landfall.Network;

public class SettleLoot : MonoBehaviour
{
	public GameObject lootSpot;
	void ReplaceScript()
	{

		var objects = FindObjectsOfType<LootTAG>();

		for (int i = 0; i < objects.Length; i++)
		{

			objects[i].gameObject.AddComponent<LootTagPos>();
			DestroyImmediate(objects[i]);
		}
	}

	void PlaceLoot()
	{

		var objects = FindObjectsOfType<LootTagPos>();

		for (int i = 0; i < objects.Length; i++)
		{
			RaycastHit h = new RaycastHit();
			// The ray starts one unit above the marker and reaches 10 units, so it finds surfaces
			// up to 9 units below the marker. The spot spawns 0.1 above the hit point, parented
			// here.
			Physics.Raycast(new Ray(objects[i].transform.position + Vector3.up, Vector3.down), out h, 10f);
			// A miss leaves h at its default, so h.transform is null and nothing spawns.
			if (h.transform)
				Instantiate(lootSpot, h.point + Vector3.up * 0.1f, Quaternion.identity, transform);
		}


	}
}
