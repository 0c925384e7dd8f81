/*
 * Switches every body rigidbody between kinematic and simulated and records the mode in isEnabled.
 * The rigidbody list is cached in Awake.
 */
using UnityEngine;

public class PlayerStaticAnimations : MonoBehaviour
{
	public bool isEnabled;

	private RigidbodyHolder rigHolder;

	private void Awake()
	{
		rigHolder = GetComponentInParent<RigidbodyHolder>();
	}

	private void Update()
	{
	}

	public void EnableStaticAnims()
	{
		isEnabled = true;
		for (int i = 0; i < rigHolder.bodyRigs.Length; i++)
		{
			// Kinematic bodies ignore forces and move only when set directly.
			rigHolder.bodyRigs[i].isKinematic = true;
		}
	}

	public void DisableStaticAnims()
	{
		isEnabled = false;
		for (int i = 0; i < rigHolder.bodyRigs.Length; i++)
		{
			rigHolder.bodyRigs[i].isKinematic = false;
		}
	}
}
