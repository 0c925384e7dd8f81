/*
 * Passes a weapon's alternate fire click and release to the WeaponAltFire on the right-hand weapon
 * and mirrors them to other clients in network matches. The Call methods check readiness, send a
 * one-byte code (1 for click, 2 for release) and then run the matching Do method locally.
 * OnDataRecieved runs the same Do methods for codes from remote peers, with no readiness check.
 */
using Landfall.Network;
using UnityEngine;

public class PlayerAltFireHandler : NetworkPackageTransmitter
{
	private WeaponHandler weaponHandler;

	private Player player;

	private void Start()
	{
		weaponHandler = GetComponentInParent<WeaponHandler>();
		player = GetComponentInParent<Player>();
	}

	public void CallClick()
	{
		if (!weaponHandler.rightWeapon)
		{
			return;
		}
		WeaponAltFire component = weaponHandler.rightWeapon.GetComponent<WeaponAltFire>();
		// A click goes through only once the alt fire's counter has reached its cooldown.
		if (!component || component.counter < component.cooldown)
		{
			return;
		}
		if (PhotonServerConnector.IsNetworkMatch)
		{
			SendData(new byte[1] { 1 });
		}
		DoClick();
	}

	public void DoClick()
	{
		if (!weaponHandler.rightWeapon)
		{
			return;
		}
		WeaponAltFire component = weaponHandler.rightWeapon.GetComponent<WeaponAltFire>();
		if ((bool)component)
		{
			component.Click();
		}
	}

	public void CallRelease()
	{
		if (!weaponHandler.rightWeapon)
		{
			return;
		}
		WeaponAltFire component = weaponHandler.rightWeapon.GetComponent<WeaponAltFire>();
		if (!component || !component.isHolding)
		{
			return;
		}
		if (PhotonServerConnector.IsNetworkMatch)
		{
			SendData(new byte[1] { 2 });
		}
		DoRelease();
	}

	public void DoRelease()
	{
		if (!weaponHandler.rightWeapon)
		{
			return;
		}
		WeaponAltFire component = weaponHandler.rightWeapon.GetComponent<WeaponAltFire>();
		if ((bool)component)
		{
			component.Release();
		}
	}

	public override void OnDataRecieved(byte[] data)
	{
		Debug.Log("alt fire data recieved!");
		switch (data[0])
		{
		case 1:
			DoClick();
			break;
		case 2:
			DoRelease();
			break;
		}
	}
}
