/*
 * Moves this object between a hidden and a shown local position based on the local player's death
 * state, by setting the target of a PhysicsLerpToLocalPosition. Pulse pushes the object through
 * PhysicsScaler.AddForce.
 */
using UnityEngine;

public class SendImpulse : MonoBehaviour
{
	public float m_interval = 1;
	public float m_force = 5;
	private float m_counter;

	private PhysicsScaler m_scaler;
	public Vector3 m_hidePos;
	public Vector3 m_showPos;
	private PlayerDeath m_playerDeath;
	private PhysicsLerpToLocalPosition m_lerper;



	// Start is called before the first frame update
	void Start()
	{
		m_scaler = GetComponent<PhysicsScaler>();
		if (Player.localPlayer)
			m_playerDeath = Player.localPlayer.GetComponent<PlayerDeath>();
		m_lerper = GetComponent<PhysicsLerpToLocalPosition>();
	}

	public void Pulse()
	{

		m_scaler.AddForce(m_force);



	}
	void Update()
	{
		if (!m_lerper) return;
		// The local player may not exist yet at Start, so the PlayerDeath lookup is retried every
		// frame until it succeeds.
		if (!m_playerDeath && Player.localPlayer)
			m_playerDeath = Player.localPlayer.GetComponent<PlayerDeath>();
		if (!m_playerDeath) return;

		// The object is shown only while the player is down but not dead; at any other time,
		// including after death, it returns to the hide position.
		if (m_playerDeath.isDown && !m_playerDeath.dead)
		{
			m_lerper.targetPosition = m_showPos;

		}
		else m_lerper.targetPosition = m_hidePos;

	}
}
