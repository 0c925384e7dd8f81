/*
 * Passes a click on one of the phrase word buttons to the parent CatchPhraseUI, which opens or
 * closes its word list.
 */
using UnityEngine;

public class CatchPhraseWordButton : MonoBehaviour {

	public void Go()
	{
		GetComponentInParent<CatchPhraseUI>().OpenList(gameObject);
	}
}
