/*
 * Alternates two phases for the local player. A countdown scaled by stacks snapshots the hip
 * position, then an unscaled 0 to 2 second wait ends with the whole player shifted back to it. The
 * countdown starts at 0, so the first snapshot is on the first frame.
 */
using UnityEngine;

public class Curse_RubberBanding : Curse
{
	float tilNextRandomShoot;

	float targetReturn;

	Vector3 targetPos;

	Player player;

	public override void CurseAddStack()
	{
	}

	public override void CurseInit()
	{
		player = transform.root.GetComponent<Player>();
	}

	public override void ReleaseCurse()
	{
	}

	private void Start()
	{
	}

	private void Update()
	{
		if(player != Player.localPlayer) {
			return;
		}

		// Vector3.zero marks no snapshot, so a hip exactly at the origin counts as none.
		if (targetPos != Vector3.zero)
		{
			targetReturn -= Time.deltaTime;
			if (targetReturn < 0f)
			{
				// With a snapshot at (10,0,5) and the hip now at (14,0,5), the root moves by
				// (-4,0,0).
				player.transform.position += targetPos - player.Hip.transform.position;
				targetPos = Vector3.zero;
			}
		}
		else
		{
			tilNextRandomShoot -= Time.deltaTime * (float)numberOfStacks;
			if (tilNextRandomShoot < 0f)
			{
				targetReturn = UnityEngine.Random.Range(0f, 2f);
				tilNextRandomShoot = UnityEngine.Random.Range(0f, 6f);
				targetPos = player.Hip.transform.position;
			}
		}
	}
}
