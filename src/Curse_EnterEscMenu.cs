/*
 * For the local player only, opens the escape menu on a countdown that runs faster with more
 * stacks: first after 5 seconds divided by stacks (2.5 s with 2), then after a random 0 to 60
 * seconds scaled the same way.
 */
using UnityEngine;

public class Curse_EnterEscMenu : Curse
{
	float tilNextRandomShoot = 5f;

	Player player;

	public override void CurseAddStack()
	{
	}

	public override void CurseInit()
	{
		player = base.transform.root.GetComponent<Player>();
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
		if (tilNextRandomShoot < 0f)
		{
			tilNextRandomShoot = UnityEngine.Random.Range(0f, 60f);
			InventoryUI.instance.GetComponent<InGameMenuTransitions>().SetEscape();
		}
	}
}
