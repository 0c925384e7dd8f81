// Registers what the code loads by name or index: the databases (Resources) and the scene builders,
// scene 0 (the main menu) first, then the match scenes and the offline sandbox. Each builder creates the GameObjects of its
// scene with the project's components and sets their serialized fields as the scene file would.
using UnityEngine;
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
            CarPrefab.Register();
            SceneManager.RegisterScene(0, MainMenu, MainMenuScene.Build);
            MatchScenes.Register();
            SceneManager.RegisterScene(SceneManager.sceneCountInBuildSettings, Sandbox, OfflineScene.Build);
        }

        /// <summary>The ground: a flat collider on the Map layer with its top at height 0, a blank
        /// placeholder for the map's land (thick, so that a fast fall does not pass through it), and the
        /// map's settings: its sea lies below the land (set before their Awake, as a scene file's are).</summary>
        public static GameObject Ground()
        {
            var ground = new GameObject("Ground");
            ground.SetActive(false);
            ground.layer = LayerMask.NameToLayer("Map");
            ground.AddComponent<BoxCollider>().size = new Vector3(1000f, 10f, 1000f);
            ground.transform.position = new Vector3(0f, -5f, 0f);
            ground.AddComponent<MapSettings>().waterHeight = -20f;
            ground.SetActive(true);
            return ground;
        }

        /// <summary>A button's persistent onClick listener, as a scene file holds it.</summary>
        public static void Wire(Button button, UnityAction action) => button.onClick.AddListener(action);
    }
}
