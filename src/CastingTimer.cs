/*
 * Fills a UI ring from 0 to 1 over the given duration in the given color, optionally blocking the
 * parent player's attacks for that time. The ring clears 0.2 seconds after it fills.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CastingTimer : MonoBehaviour
{
	public Image ring;

	Player player;

	private void Awake()
	{
		player = GetComponentInParent<Player>();
	}

	public void ShowCounter(Color color, float duration, bool stopAttack)
	{
		if (stopAttack)
			player.DontAttackFor(duration);

		// Stops any running count first, so a new call restarts the ring from empty.
		StopAllCoroutines();
		StartCoroutine(DoCounter(duration));
		ring.color = color;
	}

	public void StopTimer()
	{
		StopAllCoroutines();
		ring.fillAmount = 0;
	}

	IEnumerator DoCounter(float duration)
	{
		float counter = 0;
		while (counter < 1)
		{
			counter += Time.deltaTime / duration;
			ring.fillAmount = counter;
			yield return null;
		}

		yield return new WaitForSeconds(0.2f);
		ring.fillAmount = 0;
	}
}
