/*
 * On the local player only, heals the character every interval seconds by the amount its
 * CharacterNumber gives at that moment.
 */
using UnityEngine;

public class CharacterNumberHealthReg : MonoBehaviour
{
	private CharacterNumber cn;

	private Player player;

	private PlayerDeath pd;

	public float interval;

	private float counter;

	private void Start()
	{
		this.player = base.transform.root.GetComponent<Player>();
		this.cn = base.GetComponent<CharacterNumber>();
		this.pd = base.transform.root.GetComponent<PlayerDeath>();
	}

	private void Update()
	{
		if (this.player != Player.localPlayer)
		{
			return;
		}
		this.counter += Time.deltaTime;
		if (this.counter > this.interval)
		{
			// Resetting to zero, rather than subtracting, drops any time beyond the interval.
			this.counter = 0f;
			this.pd.Heal(this.cn.GetNumber());
		}
	}
}
