/*
 * Sets noLeft on the local player's mouse rotation input and clears it on release; for other
 * players input stays null, so release does nothing.
 */
using UnityEngine;

public class Curse_LookRight : Curse
{
	Player player;

	TABG.RotateByMouseInput input;

	public override void CurseAddStack()
	{
	}

	public override void CurseInit()
	{
		player = transform.root.GetComponent<Player>();

		if(player != Player.localPlayer) {
			return;
		}

		input = player.GetComponentInChildren<TABG.RotateByMouseInput>();
		input.noLeft = true;
		input.triedToMoveLeftAction += TriedToMoveLeft;
	}

	public override void ReleaseCurse()
	{
		if (input) {
			input.noLeft = false;
			input.triedToMoveLeftAction -= TriedToMoveLeft;
		}
	}

	public void TriedToMoveLeft(float left)
	{
	}

	private void Update()
	{
	}
}
