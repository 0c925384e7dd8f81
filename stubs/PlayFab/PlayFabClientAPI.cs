// Stand-in for the PlayFab SDK's PlayFabClientAPI: a local backend. Each call is answered from the
// backend settings file and the local player's record, through its result or error callback on a
// later frame. Purchases are never paid: an order may start, but paying and confirming always fail.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PlayFab.ClientModels;
using PlayFab.Internal;

namespace PlayFab
{
    public static class PlayFabClientAPI
    {
        private static string s_PlayFabId;
        private static readonly Dictionary<string, List<CartItem>> s_Orders = new Dictionary<string, List<CartItem>>();
        private static int s_NextOrder = 1;

        public static bool IsClientLoggedIn() => s_PlayFabId != null;

        /// <summary>Works out the answer now and delivers it later; a Refusal becomes the error answer.</summary>
        private static void Answer<TResult>(string api, bool needsLogin, Func<TResult> compute, Action<TResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            TResult result = default;
            string error = null;
            // Unlike the PlayFab SDK, which throws a PlayFabException at the call itself when no
            // player is logged in, this stub does not throw here. It sends the "must be logged in"
            // message later through the error callback.
            if (needsLogin && s_PlayFabId == null)
            {
                error = "Must be logged in to call this method";
            }
            else
            {
                try
                {
                    result = compute();
                }
                catch (Refusal refusal)
                {
                    error = refusal.Message;
                }
            }
            CallbackPump.Enqueue(() =>
            {
                if (error == null) resultCallback?.Invoke(result);
                else errorCallback?.Invoke(new PlayFabError("/Client/" + api, error));
            });
        }

        private static Dictionary<string, T> Pick<T>(Dictionary<string, T> all, List<string> keys)
        {
            if (keys == null || keys.Count == 0) return new Dictionary<string, T>(all);
            return all.Where(pair => keys.Contains(pair.Key)).ToDictionary(pair => pair.Key, pair => pair.Value);
        }

        // ---- sign-in ----

        /// <summary>Signs in the local player named in the settings file with any well-formed ticket.</summary>
        public static void LoginWithSteam(LoginWithSteamRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (string.IsNullOrEmpty(PlayFabSettings.staticSettings.TitleId))
            {
                // The PlayFab SDK throws a PlayFabException when no title id is set, while this
                // stub throws InvalidOperationException instead.
                throw new InvalidOperationException("Must have PlayFabSettings.staticSettings.TitleId set to call this method");
            }
            Answer("LoginWithSteam", false, () =>
            {
                string ticket = request.SteamTicket ?? "";
                if (ticket.Length == 0 || ticket.Length % 2 != 0 || !ticket.All(Uri.IsHexDigit)) throw new Refusal("Invalid Steam ticket");
                string playFabId = LocalSettings.PlayFabId;
                if (string.IsNullOrEmpty(playFabId)) throw new Refusal("No local player in the backend settings");
                if (!PlayerRecord.Exists(playFabId))
                {
                    if (request.CreateAccount != true) throw new Refusal("User not found");
                    new PlayerRecord().Save(playFabId);
                }
                return new LoginResult { PlayFabId = playFabId };
            }, result =>
            {
                s_PlayFabId = result.PlayFabId;
                resultCallback?.Invoke(result);
            }, errorCallback);
        }

        // ---- title and player data ----

        public static void GetTitleData(GetTitleDataRequest request, Action<GetTitleDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("GetTitleData", true, () => new GetTitleDataResult { Data = Pick(LocalSettings.TitleData, request.Keys) }, resultCallback, errorCallback);
        }

        public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("GetUserData", true, () => UserData(PlayerRecord.Load(s_PlayFabId).Data, request.Keys), resultCallback, errorCallback);
        }

        public static void GetUserReadOnlyData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("GetUserReadOnlyData", true, () => UserData(PlayerRecord.Load(s_PlayFabId).ReadOnlyData, request.Keys), resultCallback, errorCallback);
        }

        private static GetUserDataResult UserData(Dictionary<string, string> data, List<string> keys)
        {
            return new GetUserDataResult { Data = Pick(data, keys).ToDictionary(pair => pair.Key, pair => new UserDataRecord { Value = pair.Value }) };
        }

        /// <summary>Writes the player's own (not read-only) data; a null value removes the key.</summary>
        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("UpdateUserData", true, () =>
            {
                PlayerRecord record = PlayerRecord.Load(s_PlayFabId);
                foreach (KeyValuePair<string, string> pair in request.Data ?? new Dictionary<string, string>())
                {
                    if (pair.Value == null) record.Data.Remove(pair.Key);
                    else record.Data[pair.Key] = pair.Value;
                }
                record.Save(s_PlayFabId);
                return new UpdateUserDataResult();
            }, resultCallback, errorCallback);
        }

        // ---- statistics ----

        public static void GetPlayerStatistics(GetPlayerStatisticsRequest request, Action<GetPlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("GetPlayerStatistics", true, () => new GetPlayerStatisticsResult
            {
                Statistics = PlayerRecord.Load(s_PlayFabId).Statistics.Select(pair => new StatisticValue { StatisticName = pair.Key, Value = pair.Value }).ToList()
            }, resultCallback, errorCallback);
        }

        /// <summary>The other players' entries from the settings file and the local player's own value,
        /// highest first, at most MaxResultsCount of them.</summary>
        public static void GetLeaderboard(GetLeaderboardRequest request, Action<GetLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("GetLeaderboard", true, () =>
            {
                if (string.IsNullOrEmpty(request.StatisticName)) throw new Refusal("StatisticName is required");
                return new GetLeaderboardResult { Leaderboard = Leaderboard(s_PlayFabId, request.StatisticName, request.MaxResultsCount ?? int.MaxValue) };
            }, resultCallback, errorCallback);
        }

        internal static List<PlayerLeaderboardEntry> Leaderboard(string playFabId, string statisticName, int maxResults)
        {
            var entries = LocalSettings.Leaderboard(statisticName).Where(e => e.id != playFabId)
                .Select(e => new PlayerLeaderboardEntry { PlayFabId = e.id, StatValue = e.value }).ToList();
            if (PlayerRecord.Load(playFabId).Statistics.TryGetValue(statisticName, out int own))
            {
                entries.Add(new PlayerLeaderboardEntry { PlayFabId = playFabId, StatValue = own });
            }
            return entries.OrderByDescending(e => e.StatValue).Take(maxResults).ToList();
        }

        // ---- shop ----

        public static void GetCatalogItems(GetCatalogItemsRequest request, Action<GetCatalogItemsResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("GetCatalogItems", true, () => new GetCatalogItemsResult
            {
                Catalog = LocalSettings.Catalog.Select(item => new CatalogItem { ItemId = item.id, DisplayName = item.name }).ToList()
            }, resultCallback, errorCallback);
        }

        /// <summary>Opens an order for catalogue items. No payment provider is available here, so the
        /// order lists no payment options.</summary>
        public static void StartPurchase(StartPurchaseRequest request, Action<StartPurchaseResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("StartPurchase", true, () =>
            {
                if (request.Items == null || request.Items.Count == 0) throw new Refusal("No items to purchase");
                var catalog = LocalSettings.Catalog;
                var contents = new List<CartItem>();
                foreach (ItemPurchaseRequest item in request.Items)
                {
                    if (!catalog.Any(c => c.id == item.ItemId)) throw new Refusal("Item not found in the catalogue: " + item.ItemId);
                    contents.Add(new CartItem { DisplayName = catalog.First(c => c.id == item.ItemId).name });
                }
                string orderId = (s_NextOrder++).ToString("X16", CultureInfo.InvariantCulture);
                s_Orders[orderId] = contents;
                return new StartPurchaseResult { OrderId = orderId, Contents = contents, PaymentOptions = new List<PaymentOption>() };
            }, resultCallback, errorCallback);
        }

        /// <summary>Never paid: no payment provider takes money here.</summary>
        public static void PayForPurchase(PayForPurchaseRequest request, Action<PayForPurchaseResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer<PayForPurchaseResult>("PayForPurchase", true, () =>
            {
                if (request.OrderId == null || !s_Orders.ContainsKey(request.OrderId)) throw new Refusal("Order not found");
                throw new Refusal("Payment provider " + request.ProviderName + " is not available: the order stays unpaid");
            }, resultCallback, errorCallback);
        }

        /// <summary>Never confirmed: no order is ever paid.</summary>
        public static void ConfirmPurchase(ConfirmPurchaseRequest request, Action<ConfirmPurchaseResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer<ConfirmPurchaseResult>("ConfirmPurchase", true, () =>
            {
                if (request.OrderId == null || !s_Orders.ContainsKey(request.OrderId)) throw new Refusal("Order not found");
                throw new Refusal("The order has not been paid");
            }, resultCallback, errorCallback);
        }

        // ---- cloud script ----

        public static void ExecuteCloudScript(ExecuteCloudScriptRequest request, Action<ExecuteCloudScriptResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("ExecuteCloudScript", true, () => CloudScript.Run(s_PlayFabId, request), resultCallback, errorCallback);
        }
    }
}
