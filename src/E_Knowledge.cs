/*
 * Labels the parent player with a name taken from NetworkPlayer, or "Enemy" when there is none.
 * Each LateUpdate it refreshes an HP line and hides the canvas once the player dies.
 */
using Landfall.Network;
using TMPro;
using UnityEngine;

public class E_Knowledge : MonoBehaviour
{
	public TextMeshProUGUI hpText;

	public TextMeshProUGUI nameText;

	public TextMeshProUGUI levelText;

	private PlayerDeath dth;

	private Player pl;

	private Canvas canvas;

	private void Start()
	{
		canvas = GetComponentInChildren<Canvas>();
		dth = GetComponentInParent<PlayerDeath>();
		pl = GetComponentInParent<Player>();
		NetworkPlayer component = pl.GetComponent<NetworkPlayer>();
		if ((bool)component)
		{
			nameText.text = component.m_Player.PlayerName;
		}
		else
		{
			nameText.text = "Enemy";
		}
	}

	private void LateUpdate()
	{
		if ((bool)dth)
		{
			// Both values scale with the Health stat; with health 50 and Health() 1.5, the text
			// reads "75 / 150".
			hpText.text = (dth.health * pl.stats.Health()).ToString("F0") + " / " + (100f * pl.stats.Health()).ToString("F0");
		}
		if (dth.dead)
		{
			canvas.enabled = false;
		}
		if (pl == null)
		{
			Object.Destroy(base.gameObject);
		}
	}
}
