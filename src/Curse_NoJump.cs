/*
 * Sets noJump on the player's InputHandler while active and clears it on release, for the local
 * player only.
 */
using UnityEngine;

public class Curse_NoJump : Curse
{
	public override void CurseAddStack()
	{
	}

	public override void CurseInit()
	{
		if(GetComponentInParent<Player>() == Player.localPlayer) {
			transform.root.GetComponentInChildren<InputHandler>().noJump = true;
		}
	}

	public override void ReleaseCurse()
	{
		if(GetComponentInParent<Player>() == Player.localPlayer) {
			transform.root.GetComponentInChildren<InputHandler>().noJump = false;
		}
	}

	private void Start()
	{
	}

	private void Update()
	{
	}
}
