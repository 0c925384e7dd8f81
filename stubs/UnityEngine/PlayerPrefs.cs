// Stand-in for the engine's UnityEngine.PlayerPrefs: a dictionary of ints, floats and strings,
// read from and saved to a file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> s_Values;

        /// <summary>
        /// Values are kept in one text file under persistentDataPath in this stub; Unity keeps them
        /// in a platform store instead, such as the registry on Windows.
        /// </summary>
        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        private static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values == null) Load();
                return s_Values;
            }
        }

        private static void Load()
        {
            s_Values = new Dictionary<string, object>();
            string path = FilePath;
            if (!File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Uri.UnescapeDataString(parts[1]);
                string raw = Uri.UnescapeDataString(parts[2]);
                switch (parts[0])
                {
                    case "i": s_Values[key] = int.Parse(raw, CultureInfo.InvariantCulture); break;
                    case "f": s_Values[key] = float.Parse(raw, CultureInfo.InvariantCulture); break;
                    default: s_Values[key] = raw; break;
                }
            }
        }

        /// <summary>
        /// Values reach the file here only when Save runs; Unity also writes them to disk by itself
        /// when the application quits.
        /// </summary>
        public static void Save()
        {
            if (s_Values == null) return;
            var lines = new List<string>();
            foreach (KeyValuePair<string, object> pair in s_Values)
            {
                string kind = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                string raw = Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                lines.Add($"{kind}\t{Uri.EscapeDataString(pair.Key)}\t{Uri.EscapeDataString(raw)}");
            }
            File.WriteAllLines(FilePath, lines);
        }

        /// <summary>Forgets the values in memory; the next read loads the file again.</summary>
        internal static void Reset() => s_Values = null;

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) => Values.Remove(key);

        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetFloat(string key, float value) => Values[key] = value;
        public static void SetString(string key, string value) => Values[key] = value ?? "";

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;

        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;

        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
    }
}
