/*
 * Feeds the CharacterNumber into the player's bonus maximum health. It remembers the amount it
 * last added, so a change replaces that amount instead of stacking on it.
 */
using UnityEngine;

public class CharacterNumberMaxHp : MonoBehaviour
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
		if (this.last != this.num.GetNumber())
		{
			// Example: a last value of 10 and a new value of 15 give a net change of +5.
			this.player.stats.healthAdd -= this.last;
			this.player.stats.healthAdd += this.num.GetNumber();
			this.player.StatsChanged();
		}
		this.last = this.num.GetNumber();
	}

	private void OnDestroy()
	{
		if (this.player)
		{
			this.player.stats.healthAdd -= this.last;
			this.player.StatsChanged();
		}
	}
}
