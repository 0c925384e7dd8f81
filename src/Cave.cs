/*
 * A component whose Start and Update do nothing.
 */
using UnityEngine;

public class Cave : MonoBehaviour
{
	void Start()
	{

	}

	void Update()
	{

	}
}
