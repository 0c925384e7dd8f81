/*
 * A named UI preset. Go sets each listed TextMesh Pro text and its colour where the flags ask for
 * it, then tints every image if changeImageColor is set.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class ColorAndTextChangerInstance
{
	public string title;

	public TextsToChange[] texts;

	public Image[] images;

	public bool changeImageColor;

	public Color imageColor;

	public void Go()
	{
		for (int i = 0; i < this.texts.Length; i++)
		{
			if (this.texts[i].changeText)
			{
				this.texts[i].text.text = this.texts[i].setTextTo;
			}
			if (this.texts[i].changeTextColor)
			{
				this.texts[i].text.color = this.texts[i].textColor;
			}
		}
		for (int j = 0; j < this.images.Length; j++)
		{
			// A single flag governs all images together.
			if (this.changeImageColor)
			{
				this.images[j].color = this.imageColor;
			}
		}
	}
}
