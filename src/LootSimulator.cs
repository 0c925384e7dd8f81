/*
 * At start, collects every LootTAG in the scene, parents each one here, shrinks it to 0.2 scale
 * and calls FetchComponent for a BoxCollider and a Rigidbody. Pressing L later destroys those
 * components, plus any Renderer and MeshFilter, on every collected object.
 */
using System;
using Landfall.Network;
using UnityEngine;

public class LootSimulator : MonoBehaviour
{
	private void Start()
	{
		this.loot = UnityEngine.Object.FindObjectsOfType<LootTAG>();
		Debug.Log(this.loot.Length);
		Vector3 localScale = Vector3.one * 0.2f;
		for (int i = 0; i < this.loot.Length; i++)
		{
			// Passing true keeps each object's world position, so the loot stays where it was
			// placed even under the new parent.
			this.loot[i].transform.SetParent(base.transform, true);
			this.loot[i].transform.localScale = localScale;
			this.loot[i].gameObject.FetchComponent<BoxCollider>();
			this.loot[i].gameObject.FetchComponent<Rigidbody>();
		}
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.L))
		{
			for (int i = 0; i < this.loot.Length; i++)
			{
				UnityEngine.Object.Destroy(this.loot[i].gameObject.GetComponent<BoxCollider>());
				UnityEngine.Object.Destroy(this.loot[i].gameObject.GetComponent<Rigidbody>());
				Renderer component = this.loot[i].gameObject.GetComponent<Renderer>();
				if (component)
				{
					UnityEngine.Object.Destroy(component);
				}
				MeshFilter component2 = this.loot[i].gameObject.GetComponent<MeshFilter>();
				if (component2)
				{
					UnityEngine.Object.Destroy(component2);
				}
			}
		}
	}

	private LootTAG[] loot;
}
