/*
 * Adds extra downward acceleration to each held rigidbody while the player is airborne, skipped
 * when dead or seated. The pull grows with time since grounded and with each body's drag, and is
 * scaled by ragdoll state, transcendence and the player's stats.
 */
using UnityEngine;
using System.Collections.Generic;

public class Gravity : MonoBehaviour
{	
	public float scalingGravity;
	private RigidbodyHolder allRigs;
	private StandingDataHandler standingData;
	private Holding holding;
	private PlayerDeath death;
	private float gravityMultiplier = 1f;
	private Sitting sitting;
	private RagdollHandler ragdoll;
	private InteractionHandler interaction;
	private Player player;
	private Vector3 gravForce = Vector3.zero;
	private List<Rigidbody> m_rigidbodies;

	void Start () 
	{
		player = GetComponent<Player> ();
		ragdoll = GetComponent<RagdollHandler> ();
		death = GetComponent<PlayerDeath> ();
		allRigs = GetComponent<RigidbodyHolder> ();
		standingData = GetComponent<StandingDataHandler> ();
		holding = GetComponent<Holding> ();
		sitting = GetComponent<Sitting> ();
		interaction = GetComponent<InteractionHandler> ();
		m_rigidbodies = allRigs.AllRigs;
	}

	void FixedUpdate () 
	{
		if (death.dead || sitting.isSeated) 
		{
			return;
		}
		// The clamp keeps at least 30% of the pull even while fully ragdolled.
		gravityMultiplier = Mathf.Clamp(ragdoll.notRagdollMultiplier, 0.3f, 1f);

		if (interaction.hasTranscended) {
			gravityMultiplier *= 0.3f;
		}
		// A sinceGrounded of zero means the player is standing, so no force is added.
		if (standingData.sinceGrounded > 0f)
		{
			for (int i = 0; i < m_rigidbodies.Count; i++)
			{
				// Skips entries whose rigidbody has been destroyed.
				if (m_rigidbodies[i])
				{
					// Drag over 7, kept between 1 and 2: drag 3.5 gives 1, 10.5 gives 1.5, and 20
					// gives 2.
					float num = Mathf.Clamp(m_rigidbodies[i].drag / 7f, 1f, 2f);
					num *= gravityMultiplier * standingData.sinceGrounded * scalingGravity * player.stats.gravityMultiplier;
					gravForce = Vector3.down * num;
					if (player.stats.gravityMultiplier < 0.99f)
					{
						// A stats multiplier of 0.5 adds 10 upward, offsetting part of the pull.
						gravForce += Vector3.up * 20f * (1f - player.stats.gravityMultiplier);
					}
					m_rigidbodies[i].AddForce(gravForce, ForceMode.Acceleration);
				}
			}
		}
	}
}
