/*
 * Declares a MonoBehaviour whose Start and Update are empty, so it adds no behaviour.
 */
using UnityEngine;

public class PlaneCam : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
