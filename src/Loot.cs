/*
 * Serializable struct pairing a GameObject with a count; the Range attribute keeps the count
 * between 1 and 499 in the inspector.
 */
using System;
using UnityEngine;

[Serializable]
public struct Loot
{
	public GameObject loot;

	[Range(1.0f, 499.0f)]
	public int quanitity;
}
