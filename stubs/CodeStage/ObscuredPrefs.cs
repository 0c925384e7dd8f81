// Stand-in for the anti-cheat toolkit's CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs: stores its
// values through the engine's PlayerPrefs, unobscured.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        public static void SetString(string key, string value) => PlayerPrefs.SetString(key, value);

        public static string GetString(string key) => PlayerPrefs.GetString(key);

        public static bool HasKey(string key) => PlayerPrefs.HasKey(key);

        public static void DeleteKey(string key) => PlayerPrefs.DeleteKey(key);

        public static void Save() => PlayerPrefs.Save();
    }
}
