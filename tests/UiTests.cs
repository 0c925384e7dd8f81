// Parts that rest on the UI stand-in and UnityEvent: queued dialogs, options rows, kill feed,
// event relays.
using System.Linq;
using Host;
using Landfall.Network;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class UiTests : EngineTest
    {
        [Fact]
        public void MessageBoxShowsOneQueuedMessageAtATimeAndRunsTheCallbackOnOk()
        {
            var root = new GameObject("MessageBox");
            // The root stays inactive until its private text and button fields are set with
            // Fields.Set, so the box starts up with both in place.
            root.SetActive(false);
            CanvasGroup group = root.AddComponent<CanvasGroup>();
            var text = new GameObject("Text").AddComponent<TextMeshProUGUI>();
            text.transform.SetParent(root.transform);
            var ok = new GameObject("OK").AddComponent<Button>();
            ok.transform.SetParent(root.transform);
            var box = root.AddComponent<UIMessageBox>();
            Fields.Set(box, "m_textBox", text);
            Fields.Set(box, "m_Button", ok);
            root.SetActive(true);
            bool answered = false;

            // The first message shows at once, and the second waits in the queue with its
            // callback.
            box.QueueMessage("first");
            box.QueueMessage("second", () => answered = true);
            Assert.Equal("first", text.text);

            // OK moves on to the next message and runs a callback only for the message it closes.
            Assert.True(ok.Press());
            Assert.Equal("second", text.text);
            Assert.False(answered);

            Assert.True(ok.Press());
            Assert.True(answered);
            // Once the queue is empty the box fades to an alpha of 0, and a further press on OK is
            // not taken.
            Assert.Equal(0f, group.alpha);
            Assert.False(ok.Press());
        }

        [Fact]
        public void RepeatingCountEventInvokesItsEventEachTimeItsSecondsRunOut()
        {
            // A repeating CountEvent with its default seconds fires nothing in 0.9 seconds and
            // twice by 2.1 seconds in all.
            var count = Make<CountEvent>();
            count.repeating = true;
            int fired = 0;
            count.countEvent.AddListener(() => fired++);

            Engine.RunSeconds(0.9f);
            Assert.Equal(0, fired);

            Engine.RunSeconds(1.2f);
            Assert.Equal(2, fired);
        }

        [Fact]
        public void MovingAnOptionsSliderSavesItsValueWithinItsRangeAndAppliesIt()
        {
            // The slider prefab is built as an asset; the options holder spawns it for rows of the
            // slider input type.
            Engine.BuildingAssets = true;
            GameObject sliderPrefab = Ui.Object(null, "SliderInput");
            Ui.Add<Slider>(sliderPrefab.transform, "Slider");
            Engine.BuildingAssets = false;
            GameObject menu = Ui.Object(null, "Options");
            menu.SetActive(false);
            menu.AddComponent<OptionsInputHolder>().slider = sliderPrefab;
            // The row's name, Item_FOV, is the prefs key its value is saved under.
            var row = Ui.Add<OptionsButton>(menu.transform, "Item_FOV");
            row.inputType = OptionsButton.OptionsInputType.Slider;
            row.sliderMin = 60f;
            row.sliderMax = 120f;
            TextMeshProUGUI shown = Ui.Text(row.transform, "Value");
            menu.SetActive(true);

            Engine.RunFrame();
            Slider slider = row.GetComponentInChildren<Slider>();
            // The spawned slider starts at 90 within the row's range of 60 to 120.
            Assert.Equal(90f, slider.value);

            // A value of 150 is past the maximum and is held at 120. That value is saved to prefs,
            // applied to OptionsHolder.FOV and shown as "120".
            slider.value = 150f;
            Engine.RunFrame();

            Assert.Equal(120, PlayerPrefs.GetInt("Item_FOV"));
            Assert.Equal(120, OptionsHolder.FOV);
            Assert.Equal("120", shown.text);
        }

        [Fact]
        public void AKillAddsAFeedRowWithTheAttackerAndTheVictimInTheirColours()
        {
            var colours = ScriptableObject.CreateInstance<TABGColourDatabase>();
            Fields.Set(colours, "m_LevelColors", new[] { new LevelColors { UIColor = Color.red }, new LevelColors { UIColor = Color.blue } });
            // Registering the database lets the feed's Resources lookup find these two level
            // colours.
            Resources.Register("TABGColourDatabase", colours);
            KillFeedUI feed = InventoryUiPrefab.KillFeed(Ui.Object(null, "HUD").transform);
            // The feed adds its rows as copies of its source item, under the source item's parent.
            Transform list = feed.transform.parent;
            KillFeedItem sourceItem = feed.sourceItem.GetComponent<KillFeedItem>();
            var attacker = new TABGPlayerClient("Ann", 1, 1, false, 0);
            var victim = new TABGPlayerClient("Bob", 2, 2, false, 1);
            // The match's local player, which Start takes from the server handler.
            Fields.Set(feed, "m_LocalPlayer", attacker);

            // The kill adds a copy of the source item with the attacker and victim names in their
            // own colours and with the feed's dead icon. The source item keeps its empty text.
            feed.AddFeedObject(attacker, victim, 0);

            KillFeedItem added = list.GetComponentsInChildren<KillFeedItem>().Single();
            Assert.NotSame(sourceItem, added);
            Assert.Equal("Ann", added.text1.text);
            Assert.Equal("Bob", added.text2.text);
            Assert.Equal(attacker.Colour, added.text1.color);
            Assert.Equal(victim.Colour, added.text2.color);
            Assert.Same(feed.deadSprite, added.iconImage.sprite);
            Assert.Equal("", sourceItem.text1.text);
        }
    }
}
