/*
 * Lets the player build a three-word catch phrase and choose a voice and pitch. A word button
 * opens a grid of the current voice's words by category. Picking an entry stores the matching word
 * in the shared static slot, updates the button text, saves it to PlayerPrefs and plays its clip.
 * Load restores words, pitch and voice on start. A voice change looks the three words up again in
 * the new voice.
 */
using UnityEngine;

public class CatchPhraseUI : MonoBehaviour {

	CatchPhraseBank bank;

	public AudioSource aaahSource;

	public GameObject word1;
	public GameObject word2;
	public GameObject word3;

	public GameObject gridObject;
	public GameObject nounObject;
	public GameObject verbObject;
	public GameObject adjectiveObject;
	public GameObject prepositionObject;
	public GameObject soundsObject;
	public GameObject listObjectSource;

	GameObject currentButton;

	public UnityEngine.UI.Slider pitchSlider;
	public TMPro.TMP_Dropdown voiceDropDown;

	bool hasLoaded = false;

	void Start () {
		bank = GetComponentInChildren<CatchPhraseBank>();
		Load();
	}

	/// <summary>
	/// The pitch-preview source keeps fading out and UpdatePitch raises its volume, so it is heard
	/// mostly while the slider moves.
	/// </summary>
	private void Update() {
		aaahSource.volume = Mathf.Lerp(aaahSource.volume, 0, Time.unscaledDeltaTime * 4);
		aaahSource.pitch = CatchPhraseBank.currentPitch;
	}

	public void OpenList(GameObject clickedButton)
	{
		// Clicking the same word button while its list is open closes the list instead of
		// reopening it.
		if (currentButton == clickedButton && gridObject.activeInHierarchy)
		{
			CloseList();
			return;
		}
		currentButton = clickedButton;
		// Clears the old entries so reopening does not duplicate them.
		CloseList();
		gridObject.SetActive(true);

		PopulateList(nounObject, bank.voices[CatchPhraseBank.currentVoice].noun);
		PopulateList(adjectiveObject, bank.voices[CatchPhraseBank.currentVoice].adjectives);
		PopulateList(verbObject, bank.voices[CatchPhraseBank.currentVoice].verbs);
		PopulateList(prepositionObject, bank.voices[CatchPhraseBank.currentVoice].prepositions);
		PopulateList(soundsObject, bank.voices[CatchPhraseBank.currentVoice].sounds);
	}

	void PopulateList(GameObject listObject, CatchPhraseWord[] words) {
		for (int i = 0; i < words.Length; i++)
		{
			GameObject spawnedItem;
			spawnedItem = Instantiate(listObjectSource, listObject.transform);
			spawnedItem.transform.localScale = Vector3.one;
			// Entries show upper-cased names, and ClickListItem passes these back to the lookup,
			// which ignores case.
			spawnedItem.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = words[i].wordName(bank.voices[CatchPhraseBank.currentVoice].voiceName).ToUpper();
			spawnedItem.SetActive(true);
		}
	}

	public void CloseList()
	{
		ClearChildren(nounObject);
		ClearChildren(adjectiveObject);
		ClearChildren(verbObject);
		ClearChildren(prepositionObject);
		ClearChildren(soundsObject);
		gridObject.SetActive(false);
	}

	/// <summary>
	/// Destroy takes effect at the end of the frame, so the children still exist until then.
	/// </summary>
	void ClearChildren(GameObject objectToClear) {
		for (int i = objectToClear.transform.childCount - 1; i >= 0; i--)
		{
			Destroy(objectToClear.transform.GetChild(i).gameObject);
		}
	}

	public void ClickListItem(GameObject listItem)
	{
		// Slot 0 is used for word1 and for any button other than word2 and word3.
		int id = 0;
		
		if (currentButton == word2)
			id = 1;
		if (currentButton == word3)
			id = 2;
		// A name with no match in the current voice gives the bank's blank word.
		CatchPhraseBank.currentPhrases[id] = bank.GetCatchphraseFromWord(CatchPhraseBank.currentVoice, listItem.GetComponentInChildren<TMPro.TextMeshProUGUI>().text);
		currentButton.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = CatchPhraseBank.currentPhrases[id].wordName(bank.voices[CatchPhraseBank.currentVoice].voiceName).ToUpper();
		CloseList();
		Save(id, bank.GetIDFromWord(CatchPhraseBank.currentVoice, listItem.GetComponentInChildren<TMPro.TextMeshProUGUI>().text));
		GetComponentInChildren<AudioSource>().PlayOneShot(bank.voices[CatchPhraseBank.currentVoice].allWords[bank.GetIDFromWord(CatchPhraseBank.currentVoice, listItem.GetComponentInChildren<TMPro.TextMeshProUGUI>().text)].clip);
	}

	/// <summary>
	/// Stores the slider value as the shared pitch and in PlayerPrefs, then moves the preview
	/// volume toward 2 by a frame-rate-scaled step.
	/// </summary>
	public void UpdatePitch() {
		CatchPhraseBank.currentPitch = pitchSlider.value;
		PlayerPrefs.SetFloat("Pitch", CatchPhraseBank.currentPitch);
		aaahSource.volume = Mathf.Lerp(aaahSource.volume, 2, Time.unscaledDeltaTime * 8);
	}

	/// <summary>
	/// Saves the upper-cased word name under the key "0", "1" or "2", matching the slot.
	/// </summary>
	void Save(int spotID, int wordID) {
		PlayerPrefs.SetString(spotID.ToString(), bank.voices[CatchPhraseBank.currentVoice].allWords[wordID].wordName(bank.voices[CatchPhraseBank.currentVoice].voiceName).ToUpper());
	}

	/// <summary>
	/// Defaults are the words I, AM and GOOD with pitch 1. With no saved voice, voice 0 or 1 is
	/// picked at random and then saved.
	/// </summary>
	void Load() {
		pitchSlider.value = PlayerPrefs.GetFloat("Pitch", 1);
		// The words are looked up before the voice is restored, so they resolve against whatever
		// currentVoice holds at this point.
		LoadBankFromStrings(0, PlayerPrefs.GetString("0", "I"));
		LoadBankFromStrings(1, PlayerPrefs.GetString("1", "AM"));
		LoadBankFromStrings(2, PlayerPrefs.GetString("2", "GOOD"));
		
		CatchPhraseBank.currentVoice = PlayerPrefs.GetInt("Voice", Random.Range(0,2));
		PlayerPrefs.SetInt("Voice", CatchPhraseBank.currentVoice);
		voiceDropDown.value = CatchPhraseBank.currentVoice;
		// hasLoaded is set only here, so a ChangeVoice reached during loading plays no greeting.
		hasLoaded = true;
	}

	/// <summary>
	/// Applies the dropdown's voice, rebuilds the list if it is open, and maps the three chosen
	/// words into the new voice by name.
	/// </summary>
	public void ChangeVoice()
	{
		CatchPhraseBank.currentVoice = voiceDropDown.value;
		PlayerPrefs.SetInt("Voice", CatchPhraseBank.currentVoice);

		if (gridObject.gameObject.activeSelf)
		{
			CloseList();
			OpenList(currentButton);
		}

		MigrateWordsToNewVoice();

		if (hasLoaded)
		{
			GetComponent<AudioSource>().pitch = CatchPhraseBank.currentPitch;
			GetComponentInChildren<AudioSource>().PlayOneShot(bank.GetCatchphraseFromWord(CatchPhraseBank.currentVoice, "HELLO").clip);
		}
	}

	/// <summary>
	/// Looks up each button's text in the new voice. A word that voice lacks becomes blank, and its
	/// button then shows blank's name.
	/// </summary>
	void MigrateWordsToNewVoice() {
		CatchPhraseWord catch1 = bank.GetCatchphraseFromWord(CatchPhraseBank.currentVoice, word1.GetComponentInChildren<TMPro.TextMeshProUGUI>().text);
		CatchPhraseWord catch2 = bank.GetCatchphraseFromWord(CatchPhraseBank.currentVoice, word2.GetComponentInChildren<TMPro.TextMeshProUGUI>().text);
		CatchPhraseWord catch3 = bank.GetCatchphraseFromWord(CatchPhraseBank.currentVoice, word3.GetComponentInChildren<TMPro.TextMeshProUGUI>().text);
		CatchPhraseBank.currentPhrases[0] = catch1;
		CatchPhraseBank.currentPhrases[1] = catch2;
		CatchPhraseBank.currentPhrases[2] = catch3;
		word1.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = catch1.wordName(bank.voices[CatchPhraseBank.currentVoice].voiceName).ToUpper();
		word2.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = catch2.wordName(bank.voices[CatchPhraseBank.currentVoice].voiceName).ToUpper();
		word3.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = catch3.wordName(bank.voices[CatchPhraseBank.currentVoice].voiceName).ToUpper();
	}

	/// <summary>
	/// Sets the slot from the lookup but shows the saved text on the button, even when the lookup
	/// fell back to blank.
	/// </summary>
	void LoadBankFromStrings(int target, string text) {
		CatchPhraseBank.currentPhrases[target] = bank.GetCatchphraseFromWord(CatchPhraseBank.currentVoice, text);
		if (target == 0) {
			word1.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = text.ToUpper();
		}
		if (target == 1)
		{
			word2.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = text.ToUpper();
		}
		if (target == 2)
		{
			word3.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = text.ToUpper();
		}
	}
}
