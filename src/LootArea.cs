/*
 * Places loot spawn points on surfaces below this object. Go makes spawns attempts, and each
 * attempt casts up to eleven downward rays from random points inside a sphere of the given radius.
 * An accepted hit gets an empty "AreaLoot" object carrying a LootTagPos, parented under
 * lootParent.
 */
using System;
using Landfall.Network;
using UnityEngine;

public class LootArea : MonoBehaviour
{
	private void OnDrawGizmos()
	{
		Gizmos.DrawWireSphere(base.transform.position, this.radius);
	}

	public void Go(Transform lootParent)
	{
		// Because spawns is a float, a fractional count rounds up: 2.5 runs three attempts (0, 1
		// and 2).
		for (float num = 0f; num < this.spawns; num += 1f)
		{
			this.Raycast(lootParent);
		}
	}

	private void Raycast(Transform lootParent)
	{
		// i runs from 10 down to 0, giving eleven tries. An attempt returns as soon as it places a
		// point; if every try fails, nothing is placed.
		for (int i = 10; i >= 0; i--)
		{
			RaycastHit[] array = null;
			array = Physics.RaycastAll(new Ray(base.transform.position + UnityEngine.Random.insideUnitSphere * this.radius, Vector3.down), 1000f);
			if (array != null && array.Length != 0)
			{
				int num = 3;
				// One hit is picked at random from everything along the ray, so any of several
				// stacked surfaces can be chosen.
				int num2 = UnityEngine.Random.Range(0, array.Length);
				bool flag = false;
				// Hits on layer 21 are rejected. Hits on layer 12 skip the clearance test and
				// spawn only when a random value exceeds respawnChance, which is 5% of the time by
				// default.
				if (array[num2].transform && array[num2].collider.gameObject.layer != 21)
				{
					if (array[num2].collider.gameObject.layer != 12)
					{
						while (num >= 0)
						{
							num--;
							// A point is accepted only when nothing lies within 0.5 units of a
							// spot one unit above the hit.
							Collider[] array2 = Physics.OverlapSphere(array[num2].point + Vector3.up * 1f, 0.5f);
							if (array2 == null || array2.Length == 0)
							{
								this.Spawn(lootParent, array[num2].point);
								flag = true;
								break;
							}
						}
						if (flag)
						{
							return;
						}
					}
					else if (UnityEngine.Random.value > this.respawnChance)
					{
						this.Spawn(lootParent, array[num2].point);
						return;
					}
				}
			}
		}
	}

	private void Spawn(Transform lootParent, Vector3 spawnPos)
	{
		GameObject gameObject = new GameObject
		{
			transform = 
			{
				position = spawnPos
			}
		};
		gameObject.name = "AreaLoot";
		gameObject.transform.SetParent(lootParent);
		gameObject.AddComponent<LootTagPos>();
	}

	public float spawns;

	public float radius;

	private float respawnChance = 0.95f;
}
