// Stand-in support for PlayFab: one local player's user data, read-only data and statistics, kept in
// a file under Application.persistentDataPath (PlayFab/<PlayFabId>.json).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace PlayFab.Internal
{
    internal sealed class PlayerRecord
    {
        public Dictionary<string, string> Data { get; set; } = new Dictionary<string, string>();
        public Dictionary<string, string> ReadOnlyData { get; set; } = new Dictionary<string, string>();
        public Dictionary<string, int> Statistics { get; set; } = new Dictionary<string, int>();

        private static string PathOf(string playFabId) => Path.Combine(Application.persistentDataPath, "PlayFab", playFabId + ".json");

        public static bool Exists(string playFabId) => File.Exists(PathOf(playFabId));

        public static PlayerRecord Load(string playFabId)
        {
            string path = PathOf(playFabId);
            if (!File.Exists(path)) return new PlayerRecord();
            PlayerRecord record = JsonSerializer.Deserialize<PlayerRecord>(File.ReadAllText(path)) ?? new PlayerRecord();
            record.Data ??= new Dictionary<string, string>();
            record.ReadOnlyData ??= new Dictionary<string, string>();
            record.Statistics ??= new Dictionary<string, int>();
            return record;
        }

        public void Save(string playFabId)
        {
            string path = PathOf(playFabId);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonSerializer.Serialize(this, new JsonSerializerOptions { WriteIndented = true }));
        }
    }
}
