/*
 * Serializable record of one boss notification's two text lines and their colours.
 */
using System;
using UnityEngine;

[Serializable]
public class BossNotificationInstance
{
	public string levelText;

	public Color levelColor;

	public string subText;

	public Color subTextColor;
}
