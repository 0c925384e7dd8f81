/*
 * Links the gravestone input field to PhotonServerConnector.GraveStoneText. Every edit is stored
 * there, and any stored text is restored into the field on start. A coroutine sets the name label
 * to the player name a few frames later.
 */
using System.Collections;
using Landfall.Network;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuGraveStoneHandler : MonoBehaviour
{
	private void Awake()
	{
		this.inputField.onValueChanged.AddListener(new UnityEngine.Events.UnityAction<string>(this.OnValueChanged));
	}

	private void Start()
	{
		base.StartCoroutine(this.SetName());
		string graveStoneText = PhotonServerConnector.GraveStoneText;
		// When stored text exists, the field is filled from it; otherwise the field's starting
		// text is written into the stored value.
		if (graveStoneText != "")
		{
			this.inputField.text = graveStoneText;
			return;
		}
		this.OnValueChanged(this.inputField.text);
	}

	private IEnumerator SetName()
	{
		// Six zero-second waits delay the name assignment by several frames.
		yield return new WaitForSeconds(0f);
		yield return new WaitForSeconds(0f);
		yield return new WaitForSeconds(0f);
		yield return new WaitForSeconds(0f);
		yield return new WaitForSeconds(0f);
		yield return new WaitForSeconds(0f);
		this.nameText.text = PhotonServerConnector.PlayerName;
		yield break;
	}

	public void OnValueChanged(string text)
	{
		PhotonServerConnector.GraveStoneText = text;
	}

	public TextMeshProUGUI nameText;

	public TMP_InputField inputField;
}
