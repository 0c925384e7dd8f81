/*
 * Component with an empty Start and Update. It performs no work.
 */
using UnityEngine;

public class PlayerScaler : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
