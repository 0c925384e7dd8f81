/*
 * Counts timer down each frame, showing whole seconds in text and the remaining fraction in
 * barImage. Once the timer passes zero, it damages the local player by dmgPerTick every
 * dmgInterval seconds. While the component is active, the inventory's AngleBarHandler object is
 * hidden; OnDisable shows it again.
 */
using Landfall.Network;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DeathTimer : MonoBehaviour
{
	private float startAmount;

	public float dmgInterval = 1f;

	public float dmgPerTick = 10f;

	public float timer = 100f;

	public TextMeshProUGUI text;

	public Image barImage;

	private float counter;

	private void Start()
	{
		startAmount = timer;
		if ((bool)InventoryUI.instance)
		{
			InventoryUI.instance.GetComponentInChildren<AngleBarHandler>(includeInactive: true).gameObject.SetActive(value: false);
		}
	}

	private void Update()
	{
		timer -= Time.deltaTime;
		barImage.fillAmount = timer / startAmount;
		if (timer < 0f)
		{
			counter += Time.deltaTime;
			if (counter > dmgInterval)
			{
				// Resetting to 0 drops any leftover time, so ticks land slightly more than
				// dmgInterval apart.
				counter = 0f;
				Player.localPlayer.m_playerDeath.TakeDamage(Vector3.up * dmgPerTick, Vector3.zero, false, null);
				text.text = "TIMES UP";
			}
		}
		else
		{
			text.text = timer.ToString("F0");
		}
	}

	private void OnDisable()
	{
		if ((bool)InventoryUI.instance)
		{
			InventoryUI.instance.GetComponentInChildren<AngleBarHandler>(includeInactive: true).gameObject.SetActive(value: true);
		}
	}
}
