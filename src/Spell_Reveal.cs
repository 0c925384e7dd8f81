using System.Collections.Generic;


using UnityEngine;

/// <summary>
/// Reveals a hit player by cloning their Body/Model with all behaviours disabled and every material
/// slot replaced. Friendly players get fm1 and others get m1, and the copy is removed after
/// displayTime seconds.
/// </summary>
public class Spell_Reveal : PlayerEffect
{


	public float displayTime;
	public Material m1;
	public Material fm1;

	List<Player> players= new List<Player>();
	public override void DoEffect(Transform target, float multiplier)
	{
		var player = target.GetComponentInParent<Player>();
		if (!player)
			return;

		// players holds those already revealed this frame and is cleared in LateUpdate, so several
		// hits on one player in the same frame produce only one copy.
		if (players.Contains(player)) return;
		players.Add(player);



		var obj = player.transform.Find("Body/Model");

		if (!obj) return;
		Material m;
		if (player.isFriendly)
			m = fm1;
		else
			m = m1;
		var spawned = (SpawnNew(m, obj));
		spawned.AddComponent<RemoveAfterSeconds>().seconds = displayTime;
	}

	private void LateUpdate()
	{
		players.Clear();
	}
	public GameObject SpawnNew(Material m, Transform targ)
	{

		var spawned = Instantiate(targ.gameObject, targ.position, targ.rotation);


		foreach (MonoBehaviour monos in spawned.GetComponentsInChildren<MonoBehaviour>())

		{

			monos.enabled = false;
		}
		Renderer[] ren = spawned.GetComponentsInChildren<Renderer>();
		for (int i = 0; i < ren.Length; i++)
		{
			// Each renderer keeps its number of material slots, but every slot gets the same
			// material, assigned through sharedMaterials.
			Material[] mats = new Material[ren[i].sharedMaterials.Length];
			for (int materialIndex = 0; materialIndex < mats.Length; ++materialIndex)
			{
				mats[materialIndex] = m;
			}
			ren[i].sharedMaterials = mats;
		}

		return spawned;
	}



}
