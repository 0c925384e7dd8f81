/*
 * Component with empty Start and Update; it has no behavior.
 */
using UnityEngine;

public class PlayerBall : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
