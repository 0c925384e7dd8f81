/*
 * Holds the catch-phrase vocabulary for each voice and looks words up by name. Awake flattens each
 * voice's five word lists into allWords in noun, adjective, verb, preposition, sound order, and
 * the lookup methods search that array ignoring case. The static fields hold the chosen three-word
 * phrase, the voice index and the pitch, which the UI reads and writes.
 */
using System.Collections.Generic;
using UnityEngine;

public class CatchPhraseBank : MonoBehaviour
{
	/// <summary>
	/// One slot per word of the phrase, indexed 0 to 2.
	/// </summary>
	public static CatchPhraseWord[] currentPhrases = new CatchPhraseWord[3];
	public static int currentVoice = 0;
	public static float currentPitch = 1;

	public string[] nounWords;
	public string[] adjectivesWords;
	public string[] verbsWords;
	public string[] prepositionsWords;
	public string[] soundsWords;

	public CatchPhraseWord blank;

	public CatchPhraseVoice[] voices;

	/// <summary>
	/// Copies the display names of the first voice's words into the five string arrays, one array
	/// per category.
	/// </summary>
	public void InitWords() {
		List<string> newBank = new List<string>();
		for (int i = 0; i < voices[0].noun.Length; i++) {
			newBank.Add(voices[0].noun[i].wordName(voices[0].voiceName));
		}
		nounWords = newBank.ToArray();

		newBank = new List<string>();
		for (int i = 0; i < voices[0].adjectives.Length; i++) {
			newBank.Add(voices[0].adjectives[i].wordName(voices[0].voiceName));
		}
		adjectivesWords = newBank.ToArray();

		newBank = new List<string>();
		for (int i = 0; i < voices[0].verbs.Length; i++) {
			newBank.Add(voices[0].verbs[i].wordName(voices[0].voiceName));
		}
		verbsWords = newBank.ToArray();

		newBank = new List<string>();
		for (int i = 0; i < voices[0].prepositions.Length; i++) {
			newBank.Add(voices[0].prepositions[i].wordName(voices[0].voiceName));
		}
		prepositionsWords = newBank.ToArray();

		newBank = new List<string>();
		for (int i = 0; i < voices[0].sounds.Length; i++) {
			newBank.Add(voices[0].sounds[i].wordName(voices[0].voiceName));
		}
		soundsWords = newBank.ToArray();
	}

	private void Awake() {
		for (int i = 0; i < voices.Length; i++) {
			List<CatchPhraseWord> allWords = new List<CatchPhraseWord>();
			allWords.AddRange(voices[i].noun);
			allWords.AddRange(voices[i].adjectives);
			allWords.AddRange(voices[i].verbs);
			allWords.AddRange(voices[i].prepositions);
			allWords.AddRange(voices[i].sounds);

			voices[i].allWords = allWords.ToArray();
		}
	}

	/// <summary>
	/// Returns the allWords index of the first word whose name matches ignoring case, or -1 when
	/// none does. allWords is filled in Awake, so Awake must run first.
	/// </summary>
	public int GetIDFromWord(int voiceID, string word) {
		int index = -1;
		CatchPhraseVoice currentVoice = voices[voiceID];
		int maxLength = currentVoice.allWords.Length;
		for (int i = 0; i < maxLength; i++) {
			if (currentVoice.allWords[i].wordName(currentVoice.voiceName).ToUpper() == word.ToUpper()) {
				index = i;
				break;
			}
		}
		return index;
	}

	/// <summary>
	/// Uses the same search but returns the word itself, falling back to blank when nothing
	/// matches.
	/// </summary>
	public CatchPhraseWord GetCatchphraseFromWord(int voiceID, string word) {
		CatchPhraseWord outWord = null;
		CatchPhraseVoice currentVoice = voices[voiceID];
		int maxLength = currentVoice.allWords.Length;
		for (int i = 0; i < maxLength; i++) {
			if (currentVoice.allWords[i].wordName(currentVoice.voiceName).ToUpper() == word.ToUpper()) {
				outWord = currentVoice.allWords[i];
				break;
			}
		}
		if (outWord == null) {
			return blank;
		}
		return outWord;
	}
}

[System.Serializable]
public class CatchPhraseVoice
{
	public string voiceName = "";
	public float trimming = 0.5f;
	public CatchPhraseWord[] allWords;

	public CatchPhraseWord[] noun;
	public CatchPhraseWord[] adjectives;
	public CatchPhraseWord[] verbs;
	public CatchPhraseWord[] prepositions;
	public CatchPhraseWord[] sounds;
}

[System.Serializable]
public class CatchPhraseWord
{
	public AudioClip clip;



	/// <summary>
	/// Takes the word from the clip name split on underscores. If the first part contains the voice
	/// name, the second part is the word; otherwise the first part is. For example, clip
	/// "VoiceA_Hello" with voice "voicea" gives "Hello", and "Hello_VoiceA" gives "Hello". A null
	/// clip gives an empty string.
	/// </summary>
	public string wordName(string voiceName) {
		if (clip == null) {
			return string.Empty;
		}

		if (voiceName != "" && clip.name.Contains("_")) {
			return clip.name.Split('_')[0].ToUpper().Contains(voiceName.ToUpper()) ? clip.name.Split('_')[1] : clip.name.Split('_')[0];
		} else return clip.name.Split('_')[0];
	}

}
