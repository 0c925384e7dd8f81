/*
 * Tracks a decaying charge on a player, shown as Shapes discs whose arcs grow with the charge, and
 * zaps the player once it reaches 1. AddZapCharge adds charge, switches the toggle objects on and
 * may trigger Zap. LateUpdate draws and drains the charge each frame, and switches the objects off
 * once the charge is empty or the player is dead.
 */
using Landfall.Network;
using Shapes;
using UnityEngine;
using UnityEngine.Events;

public class PlayerChargedEffectHandler : MonoBehaviour
{
	public PlayerChargeEffectInstance zapCharge;

	private Player player;

	private void Start()
	{
		player = GetComponentInParent<Player>();
	}

	private void LateUpdate()
	{
		if (zapCharge.chargeAmount > 0f && !player.m_playerDeath.dead)
		{
			for (int i = 0; i < zapCharge.discObjects.Length; i++)
			{
				if (zapCharge.discObjects[i].gameObject.activeInHierarchy)
				{
					// The arc end is the charge times a full turn, so a charge of 0.25 draws a
					// quarter circle.
					zapCharge.discObjects[i].AngRadiansEnd = zapCharge.chargeAmount * Mathf.PI * 2f;
				}
			}
			zapCharge.chargeAmount -= zapCharge.decaySpeed * Time.deltaTime;
			return;
		}
		if (zapCharge.isOn)
		{
			zapCharge.isOn = false;
			for (int j = 0; j < zapCharge.toggleObjects.Length; j++)
			{
				zapCharge.toggleObjects[j].SetActive(value: false);
			}
		}
	}

	public void AddZapCharge(float charge, TABGPlayerClient sender)
	{
		if (!player.m_playerDeath.dead)
		{
			zapCharge.chargeAmount += charge;
			// Zap sets chargeAmount back to 0, so any charge past 1 is discarded.
			if (zapCharge.chargeAmount >= 1f)
			{
				Zap(sender);
			}
			if (!zapCharge.isOn)
			{
				zapCharge.isOn = true;
				for (int i = 0; i < zapCharge.toggleObjects.Length; i++)
				{
					zapCharge.toggleObjects[i].SetActive(value: true);
				}
			}
			zapCharge.addChargeEvent.Invoke();
		}
	}

	private void Zap(TABGPlayerClient sender)
	{
		zapCharge.finishCargeEvent.Invoke();
		// Damage is applied only offline, or on the client whose local player index matches the
		// sender's index.
		if (!PhotonServerConnector.IsNetworkMatch || sender.PlayerIndex == ((Component)Player.localPlayer).GetComponent<NetworkPlayer>().Index)
		{
			// The force points against the camera's view direction, with a length of dmg divided
			// by globalDmgMultiplier.
			player.m_playerDeath.TakeDamage(zapCharge.dmg / PlayerDeath.globalDmgMultiplier * (-((Component)player.m_playerCamera).transform.forward), Vector3.zero, downDamage: false, null, shouldDamageTimer: false, dealSelfDamage: true, null, null, giveDMGFeedback: true, lethal: true);
		}
		if (zapCharge.torsoDownForce != 0f && (player.m_playerDeath.dead || player.m_playerDeath.isDown))
		{
			player.m_torso.rig.AddForce(Vector3.down * zapCharge.torsoDownForce, ForceMode.Impulse);
		}
		GameObject obj = Object.Instantiate(zapCharge.chargeEffect, ((Component)player.Torso).transform.position, Quaternion.identity);
		obj.AddComponent<PublicGameObject>().publicGameObject = ((Component)player.Torso).gameObject;
		zapCharge.chargeAmount = 0f;
	}
}

[System.Serializable]
public class PlayerChargeEffectInstance
{
	public float chargeAmount;

	public string chargeEffectName = "";

	public float dmg = 25f;

	public float torsoDownForce;

	public float decaySpeed = 0.1f;

	public GameObject chargeEffect;

	public UnityEvent addChargeEvent;

	public UnityEvent finishCargeEvent;

	[HideInInspector]
	public bool isOn;

	public GameObject[] toggleObjects;

	public Disc[] discObjects;
}
