// The catchphrases' word bank (two voices, each with its blank clips named "VOICE_WORD" in five word
// lists), shared by the player prefab and the main menu's catchphrase screen; the player's catchphrase
// (Y) and the talking rock that its chat throws a typed message as, with the bubble it speaks it in.
using TMPro;
using UnityEngine;

namespace Host
{
    public static class CatchPhrases
    {
        public static readonly string[] Voices = { "Low", "High" };

        /// <summary>A bank under parent: every voice holds the same words, so a choice keeps its
        /// words in either voice.</summary>
        public static CatchPhraseBank Bank(Transform parent)
        {
            var bank = AssetScope.Child(parent, "CatchPhraseBank").AddComponent<CatchPhraseBank>();
            bank.blank = new CatchPhraseWord();
            bank.voices = System.Array.ConvertAll(Voices, voice => new CatchPhraseVoice
            {
                voiceName = voice,
                trimming = 0.1f,
                noun = Words(voice, "I", "YOU", "CHICKEN"),
                adjectives = Words(voice, "GOOD", "FAST"),
                verbs = Words(voice, "AM", "WIN"),
                prepositions = Words(voice, "IN", "ON"),
                sounds = Words(voice, "HELLO", "HMM")
            });
            return bank;
        }

        /// <summary>The player prefab's parts: the catchphrase with its voice and bank, and the chat's
        /// rock with the layers it bounces off.</summary>
        public static void AddToPlayer(GameObject player)
        {
            GameObject catchphrase = AssetScope.Child(player.transform, "Catchphrase");
            catchphrase.AddComponent<AudioSource>();
            catchphrase.AddComponent<PlayCatchphrase>();
            Bank(catchphrase.transform);
            var chat = player.GetComponent<TABGChat>();
            chat.m_rock = Rock();
            chat.m_throwingMask = LayerMask.GetMask("Default", "Map", "Terrain");
        }

        private static CatchPhraseWord[] Words(string voice, params string[] words)
        {
            return System.Array.ConvertAll(words, word => new CatchPhraseWord { clip = new AudioClip { name = voice + "_" + word } });
        }

        /// <summary>The talking rock (an asset): its hidden burst that shows where it lands and the
        /// bubble it speaks its text in.</summary>
        public static GameObject Rock() => AssetScope.Of(() =>
        {
            GameObject bubble = AssetScope.Child(null, "RockBubble");
            bubble.AddComponent<FollowTransform>();
            bubble.AddComponent<TABGChatPopup>();
            AssetScope.Child(bubble.transform, "RockText").AddComponent<TextMeshPro>();

            GameObject rock = AssetScope.Child(null, "TalkingRock");
            GameObject burst = AssetScope.Child(rock.transform, "Burst");
            burst.AddComponent<ParticleSystem>();
            burst.SetActive(false);
            rock.AddComponent<TalkingRock>().m_chatPopup = bubble;
            return rock;
        });
    }
}
