/*
 * Each frame, points the sibling PhysicsLerpToLocalPosition at one local position while the local
 * player is down but not dead, and at another otherwise.
 */
using UnityEngine;

public class PhysicsLerpWhenDowned : MonoBehaviour
{
	private void Start()
	{
		this.m_lerper = base.GetComponent<PhysicsLerpToLocalPosition>();
		if (Player.localPlayer)
		{
			this.m_playerDeath = Player.localPlayer.transform.root.GetComponent<PlayerDeath>();
		}
		this.m_lerper.targetPosition = this.m_notDownedTarget;
	}

	private void Update()
	{
		if (!Player.localPlayer)
		{
			return;
		}
		// PlayerDeath is looked up here as well as in Start, because the local player may not have
		// existed when Start ran.
		if (!this.m_playerDeath)
		{
			this.m_playerDeath = Player.localPlayer.transform.root.GetComponent<PlayerDeath>();
		}
		if (this.m_playerDeath.isDown && !this.m_playerDeath.dead)
		{
			this.m_lerper.targetPosition = this.m_downedTarget;
			return;
		}
		this.m_lerper.targetPosition = this.m_notDownedTarget;
	}

	public Vector3 m_downedTarget = Vector3.zero;

	public Vector3 m_notDownedTarget = Vector3.zero;

	private PhysicsLerpToLocalPosition m_lerper;

	private PlayerDeath m_playerDeath;
}
