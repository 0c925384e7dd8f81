/*
 * Passes a click on a word-list entry to the parent CatchPhraseUI as the chosen item.
 */
using UnityEngine;

public class CatchPhraseListButton : MonoBehaviour {

	public void Go()
	{
		GetComponentInParent<CatchPhraseUI>().ClickListItem(gameObject);
	}
}
