// The options screen (the main menu's, and the match's in-game one): one OptionsButton row per setting, each named by the PlayerPrefs
// key it keeps (Item_FOV, Item_MasterVolume, ...), under the OptionsInputHolder that holds the slider
// and arrows controls the rows clone; the screen rows (resolution, full screen, display) with their
// apply button, and the way back to the main screen.
using UnityEngine;

namespace Host
{
    public static partial class MainMenuScene
    {
        private static readonly string[] OffOn = { "OFF", "ON" };

        internal static GameObject BuildOptions(Transform canvas, MenuTransitions transitions)
        {
            GameObject panel = Ui.Object(canvas, "OptionsPanel", false);
            var holder = panel.AddComponent<OptionsInputHolder>();
            holder.slider = Prefabs.OptionsSlider();
            holder.arrows = Prefabs.OptionsArrows();
            Transform rows = panel.transform;

            SliderRow(rows, "Item_MasterVolume", 0f, 100f, 100);
            SliderRow(rows, "Item_SFX", 0f, 100f, 100);
            SliderRow(rows, "Item_Music", 0f, 100f, 100);
            SliderRow(rows, "Item_CatchPhrases", 0f, 100f, 0);
            SliderRow(rows, "Item_SensX", 0f, 100f, 0);
            SliderRow(rows, "Item_SensY", 0f, 100f, 0);
            SliderRow(rows, "Item_FOV", 60f, 120f, 0);
            SliderRow(rows, "Item_RenderDistance", 1000f, 9000f, 0);
            SliderRow(rows, "Item_ShadowDistance", 0f, 1400f, 0);
            ArrowsRow(rows, "Item_ShadowQuality", new[] { "HIGH", "MEDIUM", "LOW" });
            ArrowsRow(rows, "Item_AO", OffOn);
            ArrowsRow(rows, "Item_VSync", OffOn);

            // The screen rows: the resolution and display rows fill their own value names.
            var resolution = Row(rows, "Item_Resolution").AddComponent<OptionsResolution>();
            GameObject fullScreenRow = Row(rows, "Item_FullScreen");
            var screen = fullScreenRow.AddComponent<OptionsScreen>();
            var display = Row(rows, "Item_Display").AddComponent<OptionsDisplay>();
            Arrows(resolution.gameObject, new string[0]);
            Arrows(fullScreenRow, new[] { "FULLSCREEN", "WINDOWED" });
            Arrows(display.gameObject, new string[0]);
            var apply = panel.AddComponent<OptionsApplyScreen>();
            Fields.Set(apply, "m_resolution", resolution);
            Fields.Set(apply, "m_screen", screen);
            Fields.Set(apply, "m_display", display);
            Scenes.Wire(Ui.Button(rows, "Apply"), apply.ApplySettings);
            Scenes.Wire(Ui.Button(rows, "Back"), transitions.GoToMain);
            return panel;
        }

        /// <summary>A row: named by its PlayerPrefs key, with the "Value" text the row shows its value in.</summary>
        private static GameObject Row(Transform rows, string key)
        {
            GameObject row = Ui.Object(rows, key);
            ((RectTransform)row.transform).sizeDelta = new Vector2(500f, 40f);
            Ui.Text(row.transform, "Value");
            return row;
        }

        /// <summary>A slider row; a default of 0 takes the middle of the range.</summary>
        private static void SliderRow(Transform rows, string key, float min, float max, int specificDefault)
        {
            var button = Row(rows, key).AddComponent<OptionsButton>();
            button.inputType = OptionsButton.OptionsInputType.Slider;
            button.sliderMin = min;
            button.sliderMax = max;
            button.specificDefault = specificDefault;
        }

        private static void ArrowsRow(Transform rows, string key, string[] valueNames)
        {
            Arrows(Row(rows, key), valueNames);
        }

        private static void Arrows(GameObject row, string[] valueNames)
        {
            var button = row.AddComponent<OptionsButton>();
            button.inputType = OptionsButton.OptionsInputType.Arrows;
            button.valueNames = valueNames;
        }
    }
}
