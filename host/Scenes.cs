// The scene builders: each creates the GameObjects of a scene with the project's components and
// sets their serialized fields as the scene file would.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    public static class Scenes
    {
        public const string MainMenu = "MainMenu";

        public static void Register()
        {
            SceneManager.RegisterScene(0, MainMenu, BuildMainMenu);
        }

        /// <summary>Scene 0: the main menu.</summary>
        public static void BuildMainMenu()
        {
            BuildGlobalCanvas();
            Transform canvas = Ui.Object(null, "Canvas").transform;
            BuildNotifications(canvas);
            Ui.Add<MessageOfTheDayHandler>(canvas, "MessageOfTheDay");
            Ui.Text(canvas.Find("MessageOfTheDay"), "MOTD");
            Ui.Button(canvas, "Quit").gameObject.AddComponent<QuitGame>();
            Wire(canvas.Find("Quit").GetComponent<Button>(), canvas.Find("Quit").GetComponent<QuitGame>().Quit);
        }

        /// <summary>The canvas kept across scenes, with the message box that shows one queued message at a time.</summary>
        private static void BuildGlobalCanvas()
        {
            GameObject global = Ui.Object(null, "GlobalCanvas");
            Transform box = Ui.Object(global.transform, "MessageBox").transform;
            box.gameObject.AddComponent<CanvasGroup>();
            UIMessageBox messageBox = box.gameObject.AddComponent<UIMessageBox>();
            Fields.Set(messageBox, "m_textBox", Ui.Text(box, "Message"));
            Fields.Set(messageBox, "m_Button", Ui.Button(box, "OK"));
            global.AddComponent<GlobalCanvasSingleton>();
        }

        /// <summary>The notice handler with its notice prefab (OK, or Accept/Decline).</summary>
        private static void BuildNotifications(Transform canvas)
        {
            NotificationHandler handler = Ui.Add<NotificationHandler>(Ui.Object(canvas, "Notifications").transform, "NotificationHandler");
            handler.notificationObject = Prefabs.Notification();
        }

        /// <summary>A button's persistent onClick listener, as a scene file holds it.</summary>
        public static void Wire(Button button, UnityEngine.Events.UnityAction action) => button.onClick.AddListener(action);
    }
}
