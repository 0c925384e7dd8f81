// Stand-in for the engine's UnityEngine.Application: data paths, quit, the loaded level.
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        private static string s_PersistentDataPath;

        /// <summary>The folder for saved data; the host points it at its data folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (s_PersistentDataPath == null) persistentDataPath = Path.Combine(Directory.GetCurrentDirectory(), "data");
                return s_PersistentDataPath;
            }
            set
            {
                s_PersistentDataPath = value;
                Directory.CreateDirectory(value);
                PlayerPrefs.Reset();
            }
        }

        /// <summary>
        /// In Unity dataPath is the game's data folder, not persistentDataPath; here both name the
        /// same folder.
        /// </summary>
        public static string dataPath => persistentDataPath;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static int targetFrameRate { get; set; } = -1;

        public static void Quit()
        {
            Engine.QuitRequested = true;
        }

        public static int loadedLevel => SceneManagement.SceneManager.GetActiveScene().buildIndex;
        public static string loadedLevelName => SceneManagement.SceneManager.GetActiveScene().name;
        public static void LoadLevel(int index) => SceneManagement.SceneManager.LoadScene(index);
        public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
    }
}
