/*
 * On each physics step, pushes every rigidbody in this hierarchy with an acceleration taken from
 * Perlin noise sampled at its x and z position.
 */
using UnityEngine;

public class ChickenManManEffect : MonoBehaviour
{
	private Rigidbody[] rigs;

	public float force;

	private void Start()
	{
		this.rigs = base.GetComponentsInChildren<Rigidbody>();
	}

	private void FixedUpdate()
	{
		float num = 100f;
		foreach (Rigidbody rigidbody in this.rigs)
		{
			// Subtracting 0.5 centres each noise sample around zero, so pushes go both ways.
			Vector3 b = new Vector3(Mathf.PerlinNoise(rigidbody.transform.position.x * num, rigidbody.transform.position.z * num) - 0.5f, Mathf.PerlinNoise(rigidbody.transform.position.z * num, rigidbody.transform.position.x * num) - 0.5f, Mathf.PerlinNoise(-rigidbody.transform.position.x * num, -rigidbody.transform.position.z * num) - 0.5f);
			rigidbody.AddForce(b * this.force, ForceMode.Acceleration);
		}
	}
}
