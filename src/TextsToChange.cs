/*
 * One text target, with separate switches for replacing its string and its colour.
 */
using System;
using TMPro;
using UnityEngine;

[Serializable]
public class TextsToChange
{
	public TextMeshProUGUI text;

	public bool changeText;

	public string setTextTo;

	public bool changeTextColor;

	public Color textColor;
}
