/*
 * Spawns objectToSpawn a set number of times, with a pause between each, at random points around
 * this transform. Each chosen point is held in a shared list for two seconds, and a new point
 * closer than occupationDistance to a held point is rerolled.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class BossSpawnSequence : MonoBehaviour
{
    [System.Serializable]
    public enum SpawnTrigger
    {
        Sequence
    }

    [System.Serializable]
    public enum SpawnType
    {
        RandomPointOnCircle,
        RandomPointInBox
    }

    public GameObject objectToSpawn;

	public int numberOfSpawns = 1;
	public float timeBetween = 0.1f;

	public SpawnTrigger spawnTrigger;

	public SpawnType spawnType;
	public float circleRadius = 10;
	public Vector2 spawnBox;

	private float holdNumberFor = 2;
	public float occupationDistance = 8;
	private List<Vector3> occupiedPoints = new List<Vector3>();

	public void Go()
	{
		StartCoroutine(IGo());
	}

    private IEnumerator IGo()
    {
		for (int i = 0; i < numberOfSpawns; i++)
		{
			Spawn();
			yield return new WaitForSeconds(timeBetween);
		}
	}

    private void Spawn()
    {
		Vector3 spawnPos = GetSpawnPos();
		this.StartCoroutine(HoldPoint(spawnPos));
        GameObject g = Instantiate(objectToSpawn, spawnPos, Quaternion.identity);
    }

	Vector3 GetSpawnPos()
    {
		Vector3 p = Vector3.zero;

		if (spawnType == SpawnType.RandomPointOnCircle)
		{
			// Maps the unit-circle sample onto x and z, giving a point on a flat disc of
			// circleRadius.
			p = Random.insideUnitCircle * circleRadius;
			p.z = p.y;
			p.y = 0;
		}
		if (spawnType == SpawnType.RandomPointInBox)
		{
			// spawnBox holds half-extents: (5,3) gives x in -5..5 and z in -3..3.
			p = new Vector3(spawnBox.x* Random.Range(-1f, 1f), 0, spawnBox.y * Random.Range(-1f, 1f));
		}

		for (int i = 0; i < occupiedPoints.Count; i++)
		{
			if (Vector3.Distance(this.transform.position + p, occupiedPoints[i]) < occupationDistance)
            {
				// Rerolls recursively and turns the returned world position back into an offset
				// before it is added again.
				p = GetSpawnPos() - this.transform.position;
				break;
            }
		}

		return this.transform.position + p;
	}

	IEnumerator HoldPoint(Vector3 p)
    {
		occupiedPoints.Add(p);
		yield return new WaitForSeconds(holdNumberFor);
		occupiedPoints.Remove(p);
    }
}
