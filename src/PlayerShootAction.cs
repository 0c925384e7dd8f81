/*
 * Fires shootEvent when the parent Player spawns a projectile, optionally only for the gun in the
 * chosen hand. It is subscribed only while enabled.
 */
using UnityEngine;
using UnityEngine.Events;

public class PlayerShootAction : MonoBehaviour
{
	public UnityEvent shootEvent;

	public LeftRight leftRightAllowed;

	private WeaponHandler wh;

	private void Start()
	{
		wh = GetComponentInParent<WeaponHandler>();
	}

	private void OnEnable()
	{
		GetComponentInParent<Player>().SpawnProjectileAction += Shoot;
	}

	private void OnDisable()
	{
		Player componentInParent = GetComponentInParent<Player>();
		if ((bool)componentInParent)
		{
			componentInParent.SpawnProjectileAction -= Shoot;
		}
	}

	private void Shoot(ProjectileHit bullet, Gun gun)
	{
		// A side filter passes when that hand is empty or holds the firing gun. Any other
		// leftRightAllowed value lets every shot through.
		if (leftRightAllowed == LeftRight.Right && (bool)wh.rightWeapon && gun.gameObject != wh.rightWeapon.gameObject)
		{
			return;
		}
		if (leftRightAllowed == LeftRight.Left && (bool)wh.leftWeapon && gun.gameObject != wh.leftWeapon.gameObject)
		{
			return;
		}
		shootEvent.Invoke();
	}
}
