/*
 * Fills in a round announcement's title, description and image, activates the first child, and
 * restarts the RoundIntro animation from the start on layer 0.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
public class SpecialRoundUI : MonoBehaviour
{
	public TextMeshProUGUI titleText;
	public TextMeshProUGUI descriptionText;
	public Image spriteRend;
	public void PlaySpecialRound(string title, string description, Sprite sprite)
	{
		spriteRend.sprite = sprite;
		titleText.text = title;
		descriptionText.text = description;
		transform.GetChild(0).gameObject.SetActive(true);
		GetComponentInChildren<Animator>(true).Play("RoundIntro", 0, 0f);
	}
}
