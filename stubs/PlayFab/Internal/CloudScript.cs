// Stand-in support for PlayFab: the title's cloud script functions (the stock market's), answered from
// the request, the backend settings file and the local player's record. Unknown functions are refused.
using System.Collections.Generic;
using System.Text.Json;
using PlayFab.ClientModels;

namespace PlayFab.Internal
{
    internal static class CloudScript
    {
        // Names the title's server code uses: the owned stocks (read-only player data, stock id -> count),
        // the player's own listing and the statistic that values each stock.
        private const string OwnedStockKey = "OwnedStockData";
        private const string OwnStockNameKey = "StockName";
        private const string StockValueStatistic = "StockValue";

        public static ExecuteCloudScriptResult Run(string playFabId, ExecuteCloudScriptRequest request)
        {
            JsonElement parameter = JsonSerializer.SerializeToElement(request.FunctionParameter);
            PlayerRecord record = PlayerRecord.Load(playFabId);
            var logs = new List<LogStatement>();
            string result;
            switch (request.FunctionName)
            {
                case "getStockData":
                    result = GetStockData(playFabId, record, Text(parameter, "stockID"));
                    break;
                case "buyStock":
                    result = Trade(playFabId, record, Text(parameter, "stockName"), Count(parameter), logs);
                    break;
                case "sellStock":
                    result = Trade(playFabId, record, Text(parameter, "stockName"), -Count(parameter), logs);
                    break;
                case "makeIPOStockMarket":
                    result = MakeIpo(playFabId, record, parameter.ValueKind == JsonValueKind.String ? parameter.GetString() : null, logs);
                    break;
                default:
                    // An unknown function name, or bad input to a known function, throws a Refusal
                    // out of Run here, whereas PlayFab reports a cloud script's errors, including
                    // an unknown function name, in the Error field of the result of a call that
                    // still succeeds.
                    throw new Refusal("No cloud script function named " + request.FunctionName);
            }
            return new ExecuteCloudScriptResult { FunctionName = request.FunctionName, FunctionResult = result, Logs = logs };
        }

        private static string Text(JsonElement parameter, string name)
        {
            return parameter.ValueKind == JsonValueKind.Object && parameter.TryGetProperty(name, out JsonElement value) && value.ValueKind == JsonValueKind.String ? value.GetString() : null;
        }

        private static int Count(JsonElement parameter)
        {
            if (parameter.ValueKind == JsonValueKind.Object && parameter.TryGetProperty("nrOfStocks", out JsonElement value) && value.TryGetInt32(out int count) && count > 0) return count;
            throw new Refusal("nrOfStocks must be a positive whole number");
        }

        private static bool TryGetStock(string playFabId, PlayerRecord record, string stockId, out string stockName, out int otherOwners)
        {
            if (LocalSettings.TryGetStock(stockId, out stockName, out otherOwners)) return true;
            otherOwners = 0;
            return stockId == playFabId && record.ReadOnlyData.TryGetValue(OwnStockNameKey, out stockName);
        }

        private static Dictionary<string, string> Owned(PlayerRecord record)
        {
            return record.ReadOnlyData.TryGetValue(OwnedStockKey, out string json) ? JsonSerializer.Deserialize<Dictionary<string, string>>(json) : new Dictionary<string, string>();
        }

        private static string GetStockData(string playFabId, PlayerRecord record, string stockId)
        {
            if (!TryGetStock(playFabId, record, stockId, out string stockName, out int owners))
            {
                return JsonSerializer.Serialize(new Dictionary<string, string> { { "isOk", "false" }, { "errorMessage", "No stock with id " + stockId } });
            }
            if (Owned(record).ContainsKey(stockId)) owners++;
            int value = 0;
            foreach (PlayerLeaderboardEntry entry in PlayFabClientAPI.Leaderboard(playFabId, StockValueStatistic, int.MaxValue))
            {
                if (entry.PlayFabId == stockId) value = entry.StatValue;
            }
            return JsonSerializer.Serialize(new Dictionary<string, string>
            {
                { "isOk", "true" },
                { "StockName", stockName },
                { "Owners", owners.ToString() },
                { "StockValue", value.ToString() }
            });
        }

        /// <summary>Buys (change above 0) or sells shares of a listed stock; selling needs the shares.</summary>
        private static string Trade(string playFabId, PlayerRecord record, string stockId, int change, List<LogStatement> logs)
        {
            if (!TryGetStock(playFabId, record, stockId, out string stockName, out _)) throw new Refusal("No stock with id " + stockId);
            Dictionary<string, string> owned = Owned(record);
            int had = owned.TryGetValue(stockId, out string count) ? int.Parse(count) : 0;
            if (had + change < 0) throw new Refusal("Cannot sell " + (-change) + " shares of " + stockName + ": " + had + " owned");
            if (had + change == 0) owned.Remove(stockId);
            else owned[stockId] = (had + change).ToString();
            record.ReadOnlyData[OwnedStockKey] = JsonSerializer.Serialize(owned);
            record.Save(playFabId);
            logs.Add(new LogStatement { Message = (change > 0 ? "Bought " : "Sold ") + System.Math.Abs(change) + " shares of " + stockName + ", " + (had + change) + " owned" });
            return JsonSerializer.Serialize(new Dictionary<string, string> { { "isOk", "true" }, { "StockID", stockId }, { "Owned", (had + change).ToString() } });
        }

        /// <summary>Lists the local player as a stock under the given name, valued at the settings' IPO value.</summary>
        private static string MakeIpo(string playFabId, PlayerRecord record, string stockName, List<LogStatement> logs)
        {
            if (string.IsNullOrEmpty(stockName)) throw new Refusal("A stock name is required");
            if (record.ReadOnlyData.ContainsKey(OwnStockNameKey)) throw new Refusal("Already listed as " + record.ReadOnlyData[OwnStockNameKey]);
            record.ReadOnlyData[OwnStockNameKey] = stockName;
            record.Statistics[StockValueStatistic] = LocalSettings.IpoStockValue;
            record.Save(playFabId);
            logs.Add(new LogStatement { Message = "Listed " + stockName + " at " + LocalSettings.IpoStockValue });
            return JsonSerializer.Serialize(new Dictionary<string, string> { { "isOk", "true" }, { "StockID", playFabId } });
        }
    }
}
