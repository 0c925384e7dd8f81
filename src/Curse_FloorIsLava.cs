/*
 * While the local player stands on ground layer 12, adds time scaled by stacks and deals damage
 * each time the total passes 0.5. One stack therefore hurts every half second grounded, and two
 * stacks every quarter second.
 */
using UnityEngine;

public class Curse_FloorIsLava : Curse
{
	StandingDataHandler standingDataHandler;
	PlayerDeath health;

	Player player;

	float dmgCounter;

	public override void CurseAddStack()
	{
	}

	public override void CurseInit()
	{
		standingDataHandler = base.transform.root.GetComponent<StandingDataHandler>();
		health = standingDataHandler.GetComponent<PlayerDeath>();
		player = standingDataHandler.GetComponent<Player>();
	}

	public override void ReleaseCurse()
	{
	}

	private void Update()
	{
		if (!standingDataHandler) {
			return;
		}

		if(player != Player.localPlayer) {
			return;
		}

		// Leaving layer 12 resets the counter, but being airborne above it only pauses it.
		if (standingDataHandler.currentGroundLayer == 12)
		{
			if (standingDataHandler.isGrounded)
			{
				dmgCounter += Time.deltaTime * (float)numberOfStacks;
			}
			if (dmgCounter > 0.5f)
			{
				health.TakeDamage(player.Torso.transform.forward.normalized * 1, player.Torso.transform.position, false, null, false, false, null, null, true, true, false);
				dmgCounter = 0f;
			}
		}
		else
		{
			dmgCounter = 0f;
		}
	}
}
