/*
 * Rebuilds a scoreboard list on start and each time the object is enabled. It clears the existing
 * rows, asks the network handler for the players of one team, and spawns one row prefab per
 * player. Each row is filled with name, kills and deaths and tinted with the configured colors.
 */
using UnityEngine;
using TMPro;
using Landfall.Network;

public class CA_Scoreboard : MonoBehaviour
{
	public CA_ScoreboardItem[] shopItems;
	public GameObject playerItem;

	public bool myTeam = true;

	public Color borderColor;
	public Color bgColor;

	private void Start() {
		Go();
	}

	private void OnEnable() {
		Go();
	}

	public void Go() {
		// Destroys child 0 once per existing child. DestroyImmediate removes it at once, so the
		// next child becomes index 0.
		for (int i = transform.childCount - 1; i >= 0; i--) {
			DestroyImmediate(transform.GetChild(0).gameObject);
		}
		// myTeam true selects team 0 and false selects team 1.
		var myTeamWrapper = PhotonServerHandler.instance.GetPlayersInTeam((byte)(myTeam == true ? 0 : 1));

		for (int i = 0; i < myTeamWrapper.PlayersInTeam.Count; i++) {
			var player = myTeamWrapper.PlayersInTeam[i];
			GameObject spawned = Instantiate(playerItem);
			ConfigureItem(spawned, player.PlayerName, player.NumberOfKills, player.NumberOfDeaths);
		}
	}

	/// <summary>
	/// Parents the row under this object. The prefab must have Grid/Name, Grid/Kills, Grid/Deaths
	/// and Grid/Money, each with a Text and a Border child. A missing path makes Find return null,
	/// and the GetComponent call on it throws.
	/// </summary>
	void ConfigureItem(GameObject spawned, string playerName, int kills, int deaths) {
		spawned.transform.parent = transform;
		spawned.transform.localScale = Vector3.one;
		spawned.transform.Find("Grid/Name/Text").GetComponent<TextMeshProUGUI>().text = playerName;
		spawned.transform.Find("Grid/Name").GetComponent<UnityEngine.UI.Image>().color = bgColor;
		spawned.transform.Find("Grid/Name/Border").GetComponent<UnityEngine.UI.Image>().color = borderColor;

		spawned.transform.Find("Grid/Kills/Text").GetComponent<TextMeshProUGUI>().text = kills.ToString();
		spawned.transform.Find("Grid/Kills").GetComponent<UnityEngine.UI.Image>().color = bgColor;
		spawned.transform.Find("Grid/Kills/Border").GetComponent<UnityEngine.UI.Image>().color = borderColor;

		spawned.transform.Find("Grid/Deaths/Text").GetComponent<TextMeshProUGUI>().text = deaths.ToString();
		spawned.transform.Find("Grid/Deaths").GetComponent<UnityEngine.UI.Image>().color = bgColor;
		spawned.transform.Find("Grid/Deaths/Border").GetComponent<UnityEngine.UI.Image>().color = borderColor;

		// Money is not taken from player data; this column shows a fixed placeholder.
		spawned.transform.Find("Grid/Money/Text").GetComponent<TextMeshProUGUI>().text = "?";
		spawned.transform.Find("Grid/Money").GetComponent<UnityEngine.UI.Image>().color = bgColor;
		spawned.transform.Find("Grid/Money/Border").GetComponent<UnityEngine.UI.Image>().color = borderColor;
	}
}

[System.Serializable]
public class CA_ScoreboardItem
{
	public string debugName;
}
