/*
 * Pairs a RectTransform with a Coroutine handle in one serializable class.
 */
using System;
using UnityEngine;

[Serializable]
public class HitmarkInstance
{
	public RectTransform trans;
	public Coroutine cor;
}
