/*
 * PlaceCompound first gathers overlapping box colliders under shared TerrainPlacerGroup parents,
 * then drops each direct child onto the terrain. The drop casts rays downward against the
 * "Terrain" layer. It uses the child's TerrainPlacerGroundPoint markers when it has any, and its
 * collider bounds when it has none.
 */
using UnityEngine;

public class TerrainPlacer : MonoBehaviour {
    // Start is called before the first frame update
    void Start() {

    }

	public void PlaceCompound() {
		// Grouping runs first so that overlapping pieces become one child and move together.
		GroupObjets();

		PlaceObjects();
	}

	void PlaceObjects() {
		for (int i = 0; i < transform.childCount; i++) {
			Transform currentChild = transform.GetChild(i);

			TerrainPlacerGroundPoint[] points = currentChild.GetComponentsInChildren<TerrainPlacerGroundPoint>();
			// GetComponentsInChildren returns an empty array when there are no matches, so the
			// length check is what picks the path.
			if (points == null || points.Length == 0) {
				PlaceObjectWithoutGroundPoints(currentChild);
			} else {
				PlaceObjectWithGroundPoints(currentChild);
			}
		}
	}

	void PlaceObjectWithGroundPoints(Transform currentChild) {
		TerrainPlacerGroundPoint[] points = currentChild.GetComponentsInChildren<TerrainPlacerGroundPoint>();
		foreach (TerrainPlacerGroundPoint point in points) {
			// Each point casts down up to 1,000,000 units. Every hit lowers the whole child, so
			// later points are measured after earlier moves, and a point already touching the
			// ground (distance 0) adds nothing.
			Ray ray = new Ray(point.transform.position, -Vector3.up);
			RaycastHit hit;
			Physics.Raycast(ray, out hit, 1000000, LayerMask.GetMask(new string[] { "Terrain" }));


			if (hit.transform) {
				currentChild.position += Vector3.down * hit.distance;
			}
		}
	}

	void PlaceObjectWithoutGroundPoints(Transform currentChild) {
		Vector3 position = Vector3.zero;
		Collider[] colliders = currentChild.GetComponentsInChildren<Collider>();
		float minY = float.MaxValue;

		for (int j = 0; j < colliders.Length; j++) {
			// Dividing each position by the count builds the average. For example, colliders at x
			// 0 and x 4 give x 2.
			position += colliders[j].transform.position / colliders.Length;
			if (colliders[j].bounds.min.y < minY) {
				minY = colliders[j].bounds.min.y;
			}
		}

		// The ray starts 0.2 above the lowest collider bottom so it begins just above the object's
		// base.
		position.y = minY + 0.2f;

		Ray ray = new Ray(position, -Vector3.up);
		RaycastHit hit;
		Physics.Raycast(ray, out hit, 1000000, LayerMask.GetMask(new string[] { "Terrain" }));


		if (hit.transform) {
			// A straight-down ray hits at the same x and z, so only y changes. For example, an
			// origin at y 10.2 with a hit at y 7 lowers the child by 3.2.
			currentChild.position += (hit.point - position);
		}
	}

	public void GroupObjets() {
		BoxCollider[] colliders = GetComponentsInChildren<BoxCollider>();

		for (int i = 0; i < colliders.Length; i++) {
			// Every ordered pair is tested, so each overlap is handled twice. On the second visit
			// both colliders already share a group, and the collider is just reparented into that
			// same group.
			for (int j = 0; j < colliders.Length; j++) {
				if (i != j) {
					Collider a = colliders[i];
					Collider b = colliders[j];

					float distance = 0;
					Vector3 direction = Vector3.zero;

					Physics.ComputePenetration(a, a.transform.position, a.transform.rotation, b, b.transform.position, b.transform.rotation, out direction, out distance);
					if (distance > 0) {
						PlaceInGroup(a, b);
					}
				}
			}
		}
	}

	void PlaceInGroup(Collider collider1, Collider collider2) {
		// GetComponentInParent also checks the collider's own GameObject, not only its ancestors.
		TerrainPlacerGroup group1 = collider1.GetComponentInParent<TerrainPlacerGroup>();
		TerrainPlacerGroup group2 = collider2.GetComponentInParent<TerrainPlacerGroup>();

		// Both have groups but the groups are different
		if (group1 && group2 && group1 != group2) {
			MergeGroups(group1, group2);
			return;
		}


		if (group1) {
			MoveColliderIntoGroup(collider2, group1);
			return;
		}

		if (group2) {
			MoveColliderIntoGroup(collider1, group2);
			return;
		}


		// When neither collider has a group, a new group is created under this object at
		// collider1's position. SetParent keeps world positions, so neither collider moves.
		GameObject track = new GameObject("Terrain Placer Group");
		track.transform.SetParent(transform);
		track.transform.position = collider1.transform.position;
		TerrainPlacerGroup trackGroup = track.AddComponent<TerrainPlacerGroup>();
		MoveColliderIntoGroup(collider1, trackGroup);

		MoveColliderIntoGroup(collider2, trackGroup);
	}

	void MoveColliderIntoGroup(Collider collider, TerrainPlacerGroup group) {
		collider.transform.SetParent(group.transform);
	}

	void MergeGroups(TerrainPlacerGroup group1, TerrainPlacerGroup group2) {
		// Children are taken from the end because each SetParent removes one from group1.
		for (int i = group1.transform.childCount - 1; i >= 0; i--) {
			group1.transform.GetChild(i).transform.SetParent(group2.transform);
		}

		// Immediate destruction keeps later GetComponentInParent lookups in the same pass from
		// finding the emptied group.
		DestroyImmediate(group1.gameObject);
	}
}
