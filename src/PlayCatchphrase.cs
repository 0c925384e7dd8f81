/*
 * Plays a three-word voice catchphrase. Pressing Y with a one-second cooldown and chat closed
 * calls Go. When attached to a Player, Go fires CatchPhraseAction for the local player and sends
 * the current voice, word IDs and pitch through NetworkPlayer. Without a Player, it plays the
 * current phrases directly, and the key only works while Player.IsInterface() is true.
 * RecieveCatchPhraseToPlay bounds-checks the indices it is given and plays the three clips in
 * sequence through PlayClips.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Landfall.Network;
using UnityEngine;

public class PlayCatchphrase : MonoBehaviour
{
	private void Start()
	{
		this.bank = base.GetComponentInChildren<CatchPhraseBank>();
		this.audioSource = base.GetComponent<AudioSource>();
		this.m_Player = base.GetComponentInParent<Player>();
		this.m_NetPlayer = base.GetComponentInParent<NetworkPlayer>();
	}

	public void Go()
	{
		// The local-only hook fires before the send.
		if (this.m_Player && this.m_Player == Player.localPlayer)
		{
			Action catchPhraseAction = this.CatchPhraseAction;
			if (catchPhraseAction != null)
			{
				catchPhraseAction();
			}
		}
		if (this.m_Player)
		{
			this.SendCatchPhraseToPlay();
			return;
		}
		List<AudioClip> list = new List<AudioClip>();
		for (int i = 0; i < CatchPhraseBank.currentPhrases.Length; i++)
		{
			list.Add(CatchPhraseBank.currentPhrases[i].clip);
		}
		// Local playback uses the current static voice's trimming and pitch.
		base.StartCoroutine(this.PlayClips(list, this.bank.voices[CatchPhraseBank.currentVoice].trimming, CatchPhraseBank.currentPitch));
	}

	private IEnumerator PlayClips(List<AudioClip> clipsToPlay, float trimming, float pitch)
	{
		int num;
		for (int i = 0; i < clipsToPlay.Count; i = num + 1)
		{
			// Volume is reread from options on each clip as a 0 to 100 value, so a change applies
			// mid-phrase.
			this.audioSource.volume = OptionsHolder.catchphraseVolume / 100f;
			this.audioSource.pitch = pitch;
			this.audioSource.clip = clipsToPlay[i];
			this.audioSource.PlayOneShot(this.audioSource.clip);
			// The next clip starts trimming seconds early, scaled by pitch. Example: a 1.0 s clip
			// with 0.2 trimming at pitch 2 waits 0.4 s of real time.
			yield return new WaitForSecondsRealtime((clipsToPlay[i].length - trimming) / pitch);
			num = i;
		}
		yield break;
	}

	public void Update()
	{
		// Without a Player, the cooldown runs on unscaled time. With a Player, only the local
		// player's instance reacts, and it uses scaled time.
		if (!this.m_Player)
		{
			this.counter += Time.unscaledDeltaTime;
			if (Input.GetKeyDown(KeyCode.Y) && Player.IsInterface() && !TABGChat.inChat && this.counter > 1f && !TABGChat.inChat)
			{
				this.counter = 0f;
				this.Go();
			}
			return;
		}
		if (Player.localPlayer != this.m_Player)
		{
			return;
		}
		this.counter += Time.deltaTime;
		if (Input.GetKeyDown(KeyCode.Y) && this.counter > 1f && !TABGChat.inChat)
		{
			this.counter = 0f;
			this.Go();
		}
	}

	private void SendCatchPhraseToPlay()
	{
		// Only the first three current phrases are sent, each converted to a word ID within the
		// current voice.
		int wordID = this.bank.GetIDFromWord(CatchPhraseBank.currentVoice, CatchPhraseBank.currentPhrases[0].wordName(this.bank.voices[CatchPhraseBank.currentVoice].voiceName));
		int wordID2 = this.bank.GetIDFromWord(CatchPhraseBank.currentVoice, CatchPhraseBank.currentPhrases[1].wordName(this.bank.voices[CatchPhraseBank.currentVoice].voiceName));
		int wordID3 = this.bank.GetIDFromWord(CatchPhraseBank.currentVoice, CatchPhraseBank.currentPhrases[2].wordName(this.bank.voices[CatchPhraseBank.currentVoice].voiceName));
		this.m_NetPlayer.SendCatchPhrase(CatchPhraseBank.currentVoice, wordID, wordID2, wordID3, CatchPhraseBank.currentPitch);
	}

	public void RecieveCatchPhraseToPlay(int currentVoice, int word1, int word2, int word3, float pitch)
	{
		// The voice and each word index are bounds-checked, and any out-of-range value drops the
		// whole phrase.
		if (currentVoice < 0 || currentVoice >= this.bank.voices.Count())
		{
			return;
		}
		if (!this.IsWordInVoice(currentVoice, word1) || !this.IsWordInVoice(currentVoice, word2) || !this.IsWordInVoice(currentVoice, word3))
		{
			return;
		}
		List<AudioClip> list = new List<AudioClip>();
		list.Add(this.bank.voices[currentVoice].allWords[word1].clip);
		list.Add(this.bank.voices[currentVoice].allWords[word2].clip);
		list.Add(this.bank.voices[currentVoice].allWords[word3].clip);
		base.StartCoroutine(this.PlayClips(list, this.bank.voices[currentVoice].trimming, pitch));
	}

	private bool IsWordInVoice(int currentVoice, int word)
	{
		return word >= 0 && word < this.bank.voices[currentVoice].allWords.Count();
	}

	private CatchPhraseBank bank;

	private Player m_Player;

	private NetworkPlayer m_NetPlayer;

	/// <summary>
	/// Invoked only when the local player triggers a catchphrase.
	/// </summary>
	public Action CatchPhraseAction;

	private AudioSource audioSource;

	private float counter;
}
