/*
 * Each frame while the holdable object has a player, sets the CountEvent speed to that player's
 * rate of fire for their current missing HP.
 */
using UnityEngine;

public class CountEventSpeedFromPlayerStats : MonoBehaviour {

	private CountEvent countEvent;
	private HoldableObject holdable;

	void Start () {
		countEvent = GetComponent<CountEvent>();
		holdable = GetComponentInParent<HoldableObject>();
	}

	// Update is called once per frame
	void Update () {
		if(holdable.m_player) {
			countEvent.countSpeed = holdable.m_player.stats.GetRateOfFire(holdable.m_player.m_playerDeath.MissingHP());
		}
	}
}
