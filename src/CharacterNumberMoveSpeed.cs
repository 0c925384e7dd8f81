/*
 * Every frame, swaps this component's previous CharacterNumber value in the player's
 * movementSpeedAdd for the current one, and removes it again when destroyed.
 */
using UnityEngine;

public class CharacterNumberMoveSpeed : MonoBehaviour
{
	private Player player;

	private CharacterNumber num;

	private float last;

	private void Start()
	{
		this.num = base.GetComponent<CharacterNumber>();
		this.player = base.GetComponentInParent<Player>();
	}

	private void Update()
	{
		if (!this.player)
		{
			return;
		}
		// Taking out last first keeps exactly one contribution from this component in the stat.
		this.player.stats.movementSpeedAdd -= this.last;
		this.last = this.num.GetNumber();
		this.player.stats.movementSpeedAdd += this.num.GetNumber();
	}

	private void OnDestroy()
	{
		if (this.player)
		{
			this.player.stats.movementSpeedAdd -= this.last;
		}
	}
}
