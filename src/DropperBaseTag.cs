/*
 * Adds no behaviour, because its Start and Update bodies are empty.
 */
using UnityEngine;

public class DropperBaseTag : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
