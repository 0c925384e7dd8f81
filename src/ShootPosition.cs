/*
 * Declares a component with empty Start and Update and no state.
 */
using UnityEngine;

public class ShootPosition : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
