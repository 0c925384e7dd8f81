/*
 * At start, moves each child under the terrain whose position, offset by half of 256 along x and
 * z, lies nearest to it.
 */
using System;
using UnityEngine;

public class ChunkChildren : MonoBehaviour
{
	private void Start()
	{
		Terrain[] array = UnityEngine.Object.FindObjectsOfType<Terrain>();
		// Walking backwards keeps the remaining child indices valid as reparented children leave.
		for (int i = base.transform.childCount - 1; i >= 0; i--)
		{
			Transform parent = null;
			float num = 100000f;
			for (int j = 0; j < array.Length; j++)
			{
				float num2 = Vector3.Distance(base.transform.GetChild(i).position, array[j].transform.position + Vector3.forward * 256f * 0.5f + Vector3.right * 256f * 0.5f);
				if (num2 < num)
				{
					num = num2;
					parent = array[j].transform;
				}
			}
			base.transform.GetChild(i).SetParent(parent);
		}
	}
}
