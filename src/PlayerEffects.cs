/*
 * Routes player status effects to the handler components on the same GameObject. Callers use
 * CallNetworkedMiscEffect. In a network match it forwards the effect to the single action set by
 * AddEffectNetworkAction; otherwise it applies the effect locally at once with no sender.
 * DoNetworkedMiscEffect maps an effect type to its handler. The Add methods only pass calls on, so
 * Start must have cached the handlers before any effect arrives.
 */
using System;
using Landfall.Network;

public class PlayerEffects : UnityEngine.MonoBehaviour
{
	private PlayerMovementSlowHandler movementSlowHandler;

	private PlayerDamageOverTimeHandler dotHandler;

	private PlayerChargedEffectHandler chargeHandler;

	private Action<PlayerEffectType, float, float> m_NetworkEffectAction;

	private void Start()
	{
		movementSlowHandler = GetComponent<PlayerMovementSlowHandler>();
		dotHandler = GetComponent<PlayerDamageOverTimeHandler>();
		chargeHandler = GetComponent<PlayerChargedEffectHandler>();
	}

	private void Update()
	{
	}

	public void AddEffectNetworkAction(Action<PlayerEffectType, float, float> a)
	{
		// Replaces any previous action rather than adding to it.
		m_NetworkEffectAction = a;
	}

	public void DoNetworkedMiscEffect(PlayerEffectType effectID, float amount, float duration, TABGPlayerClient sender)
	{
		switch (effectID)
		{
		case PlayerEffectType.MovementSlow:
			AddSlow(amount, duration, sender);
			break;
		case PlayerEffectType.Fire:
			AddFire(amount, duration, sender);
			break;
		// Storm adds zap charge and ignores duration. Types not listed here are dropped.
		case PlayerEffectType.Storm:
			AddStorm(amount, sender);
			break;
		case PlayerEffectType.Poison:
			AddPoison(amount, duration, sender);
			break;
		case PlayerEffectType.AssassinPoison:
			AddAssassinPoison(amount, duration, sender);
			break;
		}
	}

	public void CallNetworkedMiscEffect(PlayerEffectType effectID, float amount, float duration)
	{
		if (PhotonServerConnector.IsNetworkMatch)
		{
			m_NetworkEffectAction?.Invoke(effectID, amount, duration);
		}
		else
		{
			DoNetworkedMiscEffect(effectID, amount, duration, null);
		}
	}

	public void AddSlow(float amount, float duration, TABGPlayerClient sender)
	{
		movementSlowHandler.AddSlow(amount, duration, sender);
	}

	public void AddFire(float damage, float duration, TABGPlayerClient sender)
	{
		// Fire, Poison and AssassinPoison share one damage-over-time handler, told apart by the
		// type tag.
		dotHandler.AddDot(damage, duration, sender, PlayerEffectType.Fire);
	}

	public void AddStorm(float amount, TABGPlayerClient sender)
	{
		chargeHandler.AddZapCharge(amount, sender);
	}

	public void AddPoison(float damage, float duration, TABGPlayerClient sender)
	{
		dotHandler.AddDot(damage, duration, sender, PlayerEffectType.Poison);
	}

	public void AddAssassinPoison(float damage, float duration, TABGPlayerClient sender)
	{
		dotHandler.AddDot(damage, duration, sender, PlayerEffectType.AssassinPoison);
	}
}
