// The scene builders: each creates the GameObjects of a scene with the project's components and
// sets their serialized fields as the scene file would.
using UnityEngine;
using UnityEngine.SceneManagement;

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
            var menu = new GameObject("Menu");
            menu.AddComponent<QuitGame>();
        }
    }
}
