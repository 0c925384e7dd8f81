/*
 * Shows the curse or blessing banner for the local player only. PlayCurse activates the matching
 * banner and starts DelayGo, which fills in the name and plays the curve animations and particles.
 * DelayText then plays a GeneralParticleSystem after textDelay seconds.
 */
using UnityEngine;
using System.Collections;
using TMPro;

public class CurseVisual : MonoBehaviour {

	public GameObject blessingObject;

	public GameObject curseObject;

	TextMeshProUGUI curseText;

	float textDelay;

	float inputDelay;

	Player player;

	private void Awake()
	{
		player = transform.root.GetComponent<Player>();
	}

	/// <summary>
	/// Yields three times before touching the banner; GetComponentInChildren skips inactive
	/// objects, so it finds the text of the banner activated in PlayCurse.
	/// </summary>
	IEnumerator DelayGo(Curse curse) {
		yield return new WaitForSeconds(0f);
		yield return new WaitForSeconds(0f);
		yield return new WaitForSeconds(0f);
		curseText = GetComponentInChildren<TextMeshProUGUI>();
		curseText.text = curse.curseName;

		var ps = GetComponentsInChildren<ParticleSystem>();
		var curveAnimations = GetComponentsInChildren<CurveAnimation>();
		foreach (var item in curveAnimations)
		{
			item.PlayIn();
		}

		for (int i = 0; i < ps.Length; i++)
		{
			ps[i].Play();
		}

		StartCoroutine(DelayText());

	}

	public void PlayCurse(Curse curse, bool isCurse)
	{
		if(player != Player.localPlayer) {
			return;
		}

		if (isCurse) {
			blessingObject.SetActive(false);
			curseObject.SetActive(true);
			textDelay = 1.5f;
		}
		else {
			blessingObject.SetActive(true);
			curseObject.SetActive(false);
			textDelay = 1.5f;
		}
		StartCoroutine(DelayGo(curse));
	}

	IEnumerator DelayText(){
		yield return new WaitForSeconds(textDelay);
		GetComponentInChildren<GeneralParticleSystem>().Play();

	}
}
