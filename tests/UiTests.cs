// UI jobs whose events rest on the UI stand-in: J01 queued dialogs.
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class UiTests : EngineTest
    {
        /// <summary>Sets a serialized field as the scene file would.</summary>
        private static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        }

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
            Set(box, "m_textBox", text);
            Set(box, "m_Button", ok);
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
    }
}
