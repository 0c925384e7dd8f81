/*
 * Clones the referenced boss once for each ShootPosition child, parents each clone under the
 * original's parent, and starts it at that position and facing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnBossAds : MonoBehaviour
{



	public BossController bossController;
	public void Go()
	{
		StartCoroutine(SpawnAll());

	}

	IEnumerator SpawnAll()
	{

		ShootPosition[] shootPos = GetComponentsInChildren<ShootPosition>();

		for (int i = 0; i < shootPos.Length; i++)
		{
			// Yielding before each clone spreads the spawns across successive frames instead of
			// creating them all in one call.
			yield return new WaitForSeconds(0);
			var b = Instantiate(bossController.gameObject, Vector3.zero, Quaternion.identity).GetComponent<BossController>();
			b.transform.SetParent(bossController.transform.parent);
			b.StartBoss(shootPos[i].transform.position, shootPos[i].transform.forward);

		}

	}
}
