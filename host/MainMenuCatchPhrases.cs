// The main menu's catchphrase screen, shown with the options screen (Options; Back leaves both): the
// three words said in a match (Word1 to Word3; a click opens the word lists, a click on a listed word
// takes it), the pitch slider and the voice dropdown, over the same word bank as the player's. It is
// built active, as the loaded choice must be ready for a match whether or not the screen was opened,
// and hides with the options screen from the first frame.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class MainMenuScene
    {
        private static void BuildCatchPhrases(Transform canvas)
        {
            GameObject screen = Ui.Object(canvas, "CatchPhrases");
            var catchPhrases = screen.AddComponent<CatchPhraseUI>();
            catchPhrases.aaahSource = screen.AddComponent<AudioSource>();
            CatchPhrases.Bank(screen.transform);
            canvas.gameObject.AddComponent<TransitionOptions>().obj = screen;

            catchPhrases.word1 = WordButton(screen.transform, "Word1");
            catchPhrases.word2 = WordButton(screen.transform, "Word2");
            catchPhrases.word3 = WordButton(screen.transform, "Word3");
            catchPhrases.pitchSlider = Ui.Add<Slider>(screen.transform, "Pitch");
            catchPhrases.pitchSlider.minValue = 0.5f;
            catchPhrases.pitchSlider.maxValue = 2f;
            catchPhrases.pitchSlider.value = 1f;
            catchPhrases.pitchSlider.onValueChanged.AddListener(value => catchPhrases.UpdatePitch());
            catchPhrases.voiceDropDown = Ui.Dropdown(screen.transform, "Voice");
            catchPhrases.voiceDropDown.AddOptions(new System.Collections.Generic.List<string>(CatchPhrases.Voices));
            catchPhrases.voiceDropDown.onValueChanged.AddListener(value => catchPhrases.ChangeVoice());

            catchPhrases.gridObject = Ui.Object(screen.transform, "WordLists", false);
            Transform lists = catchPhrases.gridObject.transform;
            catchPhrases.nounObject = Ui.Object(lists, "Nouns");
            catchPhrases.adjectiveObject = Ui.Object(lists, "Adjectives");
            catchPhrases.verbObject = Ui.Object(lists, "Verbs");
            catchPhrases.prepositionObject = Ui.Object(lists, "Prepositions");
            catchPhrases.soundsObject = Ui.Object(lists, "Sounds");
            // The hidden listed word the lists are filled with: a button that is its own text.
            Button listed = Ui.Add<Button>(screen.transform, "ListedWord");
            listed.gameObject.AddComponent<TMPro.TextMeshProUGUI>();
            Scenes.Wire(listed, listed.gameObject.AddComponent<CatchPhraseListButton>().Go);
            listed.gameObject.SetActive(false);
            catchPhrases.listObjectSource = listed.gameObject;
        }

        /// <summary>One of the three words: its text shows the word taken.</summary>
        private static GameObject WordButton(Transform screen, string name)
        {
            Button button = Ui.Button(screen, name, "");
            Scenes.Wire(button, button.gameObject.AddComponent<CatchPhraseWordButton>().Go);
            return button.gameObject;
        }
    }
}
