/*
 * Shows a two-line boss notification by setting the text and colour of both labels and playing
 * each label's CurveAnimation in. PlayAnim picks a preset from bossNotifications by index and
 * forwards it to Play.
 */
using TMPro;
using UnityEngine;

public class PlayBossNotification : MonoBehaviour
{
	public void Play(string levelText, Color levelColor, string subText, Color subTextColor)
	{
		this.levelTextObject.text = levelText;
		this.levelTextObject.color = levelColor;
		this.levelTextObject.GetComponent<CurveAnimation>().PlayIn();
		this.subTextObject.text = subText;
		this.subTextObject.color = subTextColor;
		this.subTextObject.GetComponent<CurveAnimation>().PlayIn();
	}

	public void PlayAnim(int id)
	{
		// id must be a valid index into bossNotifications, otherwise the array access throws.
		this.Play(this.bossNotifications[id].levelText, this.bossNotifications[id].levelColor, this.bossNotifications[id].subText, this.bossNotifications[id].subTextColor);
	}

	public TextMeshProUGUI levelTextObject;

	public TextMeshProUGUI subTextObject;

	public BossNotificationInstance[] bossNotifications;
}
