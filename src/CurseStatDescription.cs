/*
 * Serializable text for one stat line of a curse, shown in the Inspector's array, with a positive
 * flag.
 */
using System;

[Serializable]
public class CurseStatDescription
{
	public string specificText;

	public string amount;

	public string value;

	public bool isPositive = true;
}
