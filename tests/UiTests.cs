// Jobs that rest on the UI stand-in and UnityEvent: J01 queued dialogs, J46 event relays.
using Host;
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

            box.QueueMessage("first");
            box.QueueMessage("second", () => answered = true);
            Assert.Equal("first", text.text);

            Assert.True(ok.Press());
            Assert.Equal("second", text.text);
            Assert.False(answered);

            Assert.True(ok.Press());
            Assert.True(answered);
            Assert.Equal(0f, group.alpha);
            Assert.False(ok.Press());
        }

        [Fact]
        public void RepeatingCountEventInvokesItsEventEachTimeItsSecondsRunOut()
        {
            var count = Make<CountEvent>();
            count.repeating = true;
            int fired = 0;
            count.countEvent.AddListener(() => fired++);

            Engine.RunSeconds(0.9f);
            Assert.Equal(0, fired);

            Engine.RunSeconds(1.2f);
            Assert.Equal(2, fired);
        }
    }
}
