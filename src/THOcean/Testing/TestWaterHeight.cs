/*
 * Each frame, keeps the object at its starting x and z and sets its y to the ocean surface height
 * there.
 */
using UnityEngine;
using THOcean;

namespace THOcean.Testing
{
	public class TestWaterHeight : MonoBehaviour
	{
		Vector3 _origin;

		private void Start()
		{
			_origin = transform.position;
		}

		private void Update()
		{
			Vector3 position = _origin;
			position.y = OceanManager.Instance.GetWaterSurfaceHeight(_origin);
			transform.position = position;

		}
	}
}
