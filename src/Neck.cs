/*
 * Empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class Neck : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
