/*
 * Adds no behaviour, because its Start and Update bodies are empty.
 */
using UnityEngine;

public class Downedtexttag : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
