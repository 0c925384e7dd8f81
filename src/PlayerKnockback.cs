/*
 * Pushes every rigidbody of the player. AddForce applies one acceleration at once, while
 * AddForceOverTime accumulates force. FixedUpdate applies that force each step and decays it by
 * 15% until it is 0.1 or less. Both methods refresh the list from RigidbodyHolder first.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerKnockback : MonoBehaviour
{
	private RigidbodyHolder allRigs;

	private StandingDataHandler standing;

	private WeaponHandler weapons;

	private List<Rigidbody> m_rigidbodies;

	private Vector3 currentForce;

	private void Start()
	{
		allRigs = GetComponent<RigidbodyHolder>();
		m_rigidbodies = allRigs.AllRigs;
	}

	private void FixedUpdate()
	{
		if (currentForce.magnitude > 0.1f)
		{
			for (int i = 0; i < m_rigidbodies.Count; i++)
			{
				if ((bool)m_rigidbodies[i])
				{
					m_rigidbodies[i].AddForce(currentForce * 20f, ForceMode.Acceleration);
				}
			}
			// Example: a force of 10 drops below 0.1 after 29 steps.
			currentForce *= 0.85f;
		}
	}

	public void AddForce(Vector3 force)
	{
		m_rigidbodies = allRigs.AllRigs;
		for (int i = 0; i < m_rigidbodies.Count; i++)
		{
			if ((bool)m_rigidbodies[i])
			{
				m_rigidbodies[i].AddForce(force * 20f, ForceMode.Acceleration);
			}
		}
	}

	public void AddForceOverTime(Vector3 force)
	{
		m_rigidbodies = allRigs.AllRigs;
		currentForce += force;
	}
}
