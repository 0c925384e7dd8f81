/*
 * Draws totalPoints markers and redraws them whenever the point counter raises its change action.
 * A marker shows its Red or Blue child where that team's array has true at the marker's index.
 */
using UnityEngine;
using TMPro;
using Landfall.Network;

public class CA_ScoreboardRoundCounter : MonoBehaviour
{
	public GameObject playerItem;

	public int totalPoints;

	private void Start() {
		GM_PointCounter.instance.pointsChangedAction += Go;
		// Empty arrays draw every marker with neither team shown.
		Go(new bool[0], new bool[0]);
	}

	public void Go(bool[] bluePoints, bool[] redPoints) {
		for (int i = transform.childCount - 1; i >= 0; i--) {
			DestroyImmediate(transform.GetChild(0).gameObject);
		}

		for (int i = 0; i < totalPoints; i++) {
			GameObject spawned = Instantiate(playerItem);
			spawned.transform.parent = transform;
			spawned.transform.localScale = Vector3.one;
			if (i < redPoints.Length && redPoints[i]) {
				spawned.transform.Find("Red").gameObject.SetActive(true);
			}
			if (i < bluePoints.Length && bluePoints[i]) {
				spawned.transform.Find("Blue").gameObject.SetActive(true);
			}
		}
	}
}
