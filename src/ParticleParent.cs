/*
 * Spawns a copy of particleObject as its own child and records each particle system's original
 * start-size range. Play rescales every system from those originals by damage and multi before
 * playing it, so repeated hits never compound the size.
 */
using UnityEngine;

public class ParticleParent : MonoBehaviour
{
	public GameObject particleObject;

	private ParticleSystem[] parts;

	private Vector2[] particleSizes;

	private void Start()
	{
		particleObject = Object.Instantiate(particleObject, base.transform.position, base.transform.rotation);
		particleObject.transform.parent = base.transform;
		particleObject.transform.localScale = Vector3.one;
		parts = particleObject.GetComponentsInChildren<ParticleSystem>();
		particleSizes = new Vector2[parts.Length];
		for (int i = 0; i < parts.Length; i++)
		{
			particleSizes[i].x = parts[i].main.startSize.constantMin;
			particleSizes[i].y = parts[i].main.startSize.constantMax;
		}
	}

	private void Update()
	{
	}

	public void Play(float damage, float multi)
	{
		for (int i = 0; i < parts.Length; i++)
		{
			ParticleSystem.MainModule main = default(ParticleSystem.MainModule);
			main = parts[i].main;
			// Damage 50 with multi 1 gives (1.5 + 0.5) × 1 = 2, doubling the recorded sizes.
			float sizeMultiplier = (1.5f + damage * 0.01f) * multi;
			main.startSize = new ParticleSystem.MinMaxCurve(particleSizes[i].x * sizeMultiplier, particleSizes[i].y * sizeMultiplier);
			parts[i].Play();
		}
	}
}
