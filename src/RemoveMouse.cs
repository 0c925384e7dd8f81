/*
 * Holds one inspector flag, always; Start and Update do nothing.
 */
using UnityEngine;

public class RemoveMouse : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	public bool always;
}
