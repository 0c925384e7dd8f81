/*
 * Its Start and Update bodies are empty, so it adds no behaviour of its own.
 */
using UnityEngine;

public class LegRight : MonoBehaviour
{
	void Start () {
	}
	
	void Update () {
	}
}
