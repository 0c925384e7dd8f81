/*
 * Counts lifts for a player and, once the count passes 50, swaps in an alternate body with
 * stronger melee. AddLift is ignored unless this object has control. GetRipt does the swap, sets
 * every child MeleeWeapon to fixed values, hides torso gear and, in online matches, tells the
 * network player.
 */
using Landfall.Network;
using UnityEngine;

public class Gains : MonoBehaviour
{
	public int numberOfLifts;

	public bool hasGains;

	public GameObject defaultBody;

	public GameObject newBody;

	private Player m_player;

	private HasControl hasControl;

	private void Start()
	{
		m_player = GetComponent<Player>();
		hasControl = GetComponent<HasControl>();
	}

	public void AddLift()
	{
		if (!hasControl || !hasControl.hasControl)
		{
			return;
		}
		// The 51st lift triggers GetRipt once; any later call returns here, so AddLift never
		// triggers it again.
		if (numberOfLifts > 50)
		{
			return;
		}
		numberOfLifts++;
		if (numberOfLifts > 50)
		{
			GetRipt();
		}
	}

	public void GetRipt()
	{
		hasGains = true;
		defaultBody.SetActive(value: false);
		newBody.SetActive(value: true);
		if (m_player == Player.localPlayer)
		{
            // Only the local player's new body is moved to a different layer.
            newBody.SetLayerRecursively(13);
		}
		MeleeWeapon[] componentsInChildren = GetComponentsInChildren<MeleeWeapon>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			// The values are set outright, not scaled, so calling GetRipt again changes nothing
			// further.
			componentsInChildren[i].damageOnHit = 150f;
			componentsInChildren[i].forceOnHit = 2000f;
		}
        Gear gear = GetComponent<CharacterGearHandler>().GetGearInstance(Gear.GearType.TORSO);
        if(gear != null)
        {
            gear.SetObjectsActive(false);
        }

        if (PhotonServerConnector.IsNetworkMatch)
		{
			GetComponent<Landfall.Network.NetworkPlayer>().GetRiptDawg();
		}
	}
}
