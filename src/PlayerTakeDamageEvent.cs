/*
 * Triggers takeDamageEvent when the owning player takes damage and the blessing cooldown handler
 * lets this curse fire. Start registers the curse with that handler and subscribes to the player's
 * damage action. OnDestroy unsubscribes.
 */
using UnityEngine;
using UnityEngine.Events;

public class PlayerTakeDamageEvent : MonoBehaviour
{
	public string blessingType = "Defensive";

	public UnityEvent takeDamageEvent;

	private Curse curse;

	private Player player;

	private BlessingCooldownHandler cdH;

	private void Start()
	{
		curse = GetComponentInParent<Curse>();
		player = GetComponentInParent<Player>();
		player.m_playerDeath.IsNetownerTakeDamageAction += TakeDamage;
		cdH = base.transform.root.GetComponentInChildren<BlessingCooldownHandler>(includeInactive: true);
		cdH.AddBlessing(curse);
	}

	private void OnDestroy()
	{
		if ((bool)player && (bool)player.m_playerDeath && player.m_playerDeath.IsNetownerTakeDamageAction != null)
		{
			player.m_playerDeath.IsNetownerTakeDamageAction -= TakeDamage;
		}
	}

	private void TakeDamage(Vector3 dmg, Vector3 dir, bool downDamage, Rigidbody hitRig)
	{
		// The event fires only when TryDoBlessing returns true for this curse and blessingType.
		if ((bool)cdH && cdH.TryDoBlessing(curse, blessingType, 0.3f))
		{
			NetworkCallEvent();
		}
	}

	private void NetworkCallEvent()
	{
		takeDamageEvent.Invoke();
	}
}
