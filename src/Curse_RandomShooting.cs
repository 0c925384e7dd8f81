/*
 * For the local player, presses the primary attack of both hands on a countdown: first after 5
 * seconds divided by stacks, then every random 0 to 6 seconds scaled the same way.
 */
using UnityEngine;

public class Curse_RandomShooting : Curse
{
	float tilNextRandomShoot = 5f;

	WeaponHandler weaponHandler;

	public bool alwaysShoot;

	Player player;

	public override void CurseAddStack()
	{
	}

	public override void CurseInit()
	{
		weaponHandler = transform.root.GetComponent<WeaponHandler>();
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
		
		tilNextRandomShoot -= Time.deltaTime * (float)numberOfStacks;
		// alwaysShoot fires every frame and ignores the timer.
		if (tilNextRandomShoot < 0f || alwaysShoot)
		{
			tilNextRandomShoot = UnityEngine.Random.Range(0f, 6f);
			weaponHandler.PressAttack(shootWithRightGun: true, ADS: false);
			weaponHandler.PressAttack(shootWithRightGun: false, ADS: false);
		}
	}
}
