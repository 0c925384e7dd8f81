// Stand-in support for PlayFab and Steamworks: reads the backend settings file (title data, catalogue,
// leaderboards, stocks, the local player's ids and Steam name) from PlayFabSettings.LocalSettingsPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace PlayFab.Internal
{
    internal static class LocalSettings
    {
        private static string s_LoadedPath;
        private static DateTime s_LoadedTime;
        private static JsonElement s_Root;

        /// <summary>The whole file, read again when the path or the file changes; nothing when it is missing.</summary>
        private static JsonElement Root
        {
            get
            {
                string path = PlayFabSettings.LocalSettingsPath;
                if (string.IsNullOrEmpty(path) || !File.Exists(path)) return default;
                DateTime time = File.GetLastWriteTimeUtc(path);
                if (path != s_LoadedPath || time != s_LoadedTime)
                {
                    using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(path)))
                    {
                        s_Root = document.RootElement.Clone();
                    }
                    s_LoadedPath = path;
                    s_LoadedTime = time;
                }
                return s_Root;
            }
        }

        private static JsonElement Get(JsonElement parent, string name)
        {
            return parent.ValueKind == JsonValueKind.Object && parent.TryGetProperty(name, out JsonElement value) ? value : default;
        }

        private static JsonElement PlayFab => Get(Root, "PlayFab");
        private static JsonElement Steam => Get(Root, "Steam");

        private static string String(JsonElement parent, string name)
        {
            JsonElement value = Get(parent, name);
            return value.ValueKind == JsonValueKind.String ? value.GetString() : null;
        }

        private static long Number(JsonElement parent, string name)
        {
            JsonElement value = Get(parent, name);
            return value.ValueKind == JsonValueKind.Number ? value.GetInt64() : 0;
        }

        public static ulong SteamId => (ulong)Number(Steam, "SteamId");
        public static string PersonaName => String(Steam, "PersonaName") ?? "";
        public static string TitleId => String(PlayFab, "TitleId");
        public static string PlayFabId => String(PlayFab, "PlayFabId");
        public static int IpoStockValue => (int)Number(PlayFab, "IpoStockValue");

        public static Dictionary<string, string> TitleData
        {
            get
            {
                var data = new Dictionary<string, string>();
                JsonElement section = Get(PlayFab, "TitleData");
                if (section.ValueKind != JsonValueKind.Object) return data;
                foreach (JsonProperty property in section.EnumerateObject()) data[property.Name] = property.Value.GetString();
                return data;
            }
        }

        /// <summary>The catalogue's items as (ItemId, DisplayName).</summary>
        public static List<(string id, string name)> Catalog
        {
            get
            {
                var items = new List<(string, string)>();
                JsonElement section = Get(PlayFab, "Catalog");
                if (section.ValueKind != JsonValueKind.Array) return items;
                foreach (JsonElement item in section.EnumerateArray()) items.Add((String(item, "ItemId"), String(item, "DisplayName")));
                return items;
            }
        }

        /// <summary>The other players' entries of a statistic's leaderboard as (PlayFabId, StatValue).</summary>
        public static List<(string id, int value)> Leaderboard(string statisticName)
        {
            var entries = new List<(string, int)>();
            JsonElement section = Get(Get(PlayFab, "Leaderboards"), statisticName);
            if (section.ValueKind != JsonValueKind.Array) return entries;
            foreach (JsonElement entry in section.EnumerateArray()) entries.Add((String(entry, "PlayFabId"), (int)Number(entry, "StatValue")));
            return entries;
        }

        /// <summary>A listed stock of another player, by the player's id: its name and how many players own it.</summary>
        public static bool TryGetStock(string stockId, out string stockName, out int owners)
        {
            JsonElement stock = stockId == null ? default : Get(Get(PlayFab, "Stocks"), stockId);
            stockName = String(stock, "StockName");
            owners = (int)Number(stock, "Owners");
            return stock.ValueKind == JsonValueKind.Object;
        }
    }
}
