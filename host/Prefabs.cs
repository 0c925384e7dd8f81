// The prefabs the code instantiates, built as assets (outside any scene) with the parts the code looks up.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class Prefabs
    {
        private static GameObject Asset(System.Func<GameObject> build)
        {
            bool before = Engine.BuildingAssets;
            Engine.BuildingAssets = true;
            try
            {
                return build();
            }
            finally
            {
                Engine.BuildingAssets = before;
            }
        }

        /// <summary>One pop-up notice: its first child is the panel with the text; OK closes it, as do Accept and Decline.</summary>
        public static GameObject Notification() => Asset(() =>
        {
            GameObject root = Ui.Object(null, "Notification");
            Transform panel = Ui.Object(root.transform, "Panel").transform;
            Ui.Text(panel, "NotificationText");
            var notification = root.AddComponent<Notification>();
            notification.okButtons = Ui.Object(panel, "OkButtons");
            notification.okButtons.SetActive(false);
            notification.yesNoButtons = Ui.Object(panel, "YesNoButtons");
            notification.yesNoButtons.SetActive(false);
            Scenes.Wire(Ui.Button(notification.okButtons.transform, "NotificationOK", "OK"), notification.Destroy);
            Scenes.Wire(Ui.Button(notification.yesNoButtons.transform, "Accept"), notification.Destroy);
            Scenes.Wire(Ui.Button(notification.yesNoButtons.transform, "Decline"), notification.Destroy);
            return root;
        });
    }
}
