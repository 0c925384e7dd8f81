/*
 * Each frame, sets the sibling PhysicsScaler's target to the downed scale while the local player
 * is down, and to the normal scale otherwise.
 */
using UnityEngine;

public class PhysicsScaleWhenDowned : MonoBehaviour
{
	private void Start()
	{
		this.m_scaler = base.GetComponent<PhysicsScaler>();
		if (Player.localPlayer)
		{
			this.m_playerDeath = Player.localPlayer.transform.root.GetComponent<PlayerDeath>();
		}
		this.m_scaler.targetScale = this.m_notDownedTarget;
	}

	private void Update()
	{
		if (!Player.localPlayer)
		{
			return;
		}
		// Looked up again here in case the local player did not exist when Start ran.
		if (!this.m_playerDeath)
		{
			this.m_playerDeath = Player.localPlayer.transform.root.GetComponent<PlayerDeath>();
		}
		// Only isDown is checked, so a player who is down and dead still gets the downed scale.
		if (this.m_playerDeath.isDown)
		{
			this.m_scaler.targetScale = this.m_downedTarget;
			return;
		}
		this.m_scaler.targetScale = this.m_notDownedTarget;
	}

	public float m_downedTarget = 1.2f;

	public float m_notDownedTarget = 1f;

	private PhysicsScaler m_scaler;

	private PlayerDeath m_playerDeath;
}
