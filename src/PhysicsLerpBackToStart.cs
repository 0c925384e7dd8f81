/*
 * Empty component whose Start and Update methods do nothing.
 */
using UnityEngine;

public class PhysicsLerpBackToStart : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
