/*
 * Raycasts straight down up to 5000 units against the Map and Terrain layers and moves to the hit
 * point, facing along the surface normal. A miss leaves the transform unchanged.
 */
using UnityEngine;

public class SnapToGround : MonoBehaviour
{

	public bool auto;

	void Start()
	{
		if (auto)
			Go();
	}
	public void Go()
	{

		LayerMask mask = LayerMask.GetMask(new string[] { "Map", "Terrain" });

		RaycastHit h = new RaycastHit();
		if (Physics.Raycast(new Ray(transform.position, Vector3.down), out h, 5000, mask))
		{

			transform.position = h.point;
			transform.rotation = Quaternion.LookRotation(h.normal);

		}

	}


}
