// Registers what the code loads by name or index: the databases (Resources) and the scene builders,
// scene 0 (the main menu) first, then the match scenes and the offline sandbox. Each builder creates the GameObjects of its
// scene with the project's components and sets their serialized fields as the scene file would.
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    public static class Scenes
    {
        public const string MainMenu = "MainMenu";

        /// <summary>The offline training scene the menu's Sandbox button goes to.</summary>
        public const string Sandbox = "SandboxTest";

        public static void Register()
        {
            Databases.Register();
            GameResources.Register();
            SceneManager.RegisterScene(0, MainMenu, MainMenuScene.Build);
            MatchScenes.Register();
            SceneManager.RegisterScene(SceneManager.sceneCountInBuildSettings, Sandbox, OfflineScene.Build);
        }

        /// <summary>A button's persistent onClick listener, as a scene file holds it.</summary>
        public static void Wire(Button button, UnityAction action) => button.onClick.AddListener(action);
    }
}
