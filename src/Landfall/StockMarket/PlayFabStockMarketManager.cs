/*
 * Static client-side bridge to PlayFab cloud scripts and leaderboards for the stock market
 * feature. Buy, sell and stock-info requests are cloud-script calls with small anonymous argument
 * objects, and results come back through callbacks the caller supplies. The owned-stock list is
 * static and is rebuilt from player title data whenever the owned-stock key changes, through a
 * listener that Init registers once. CurrentSelectedStock is shared state that cells set and the
 * stock page reads.
 */
using PlayFab;
using PlayFab.ClientModels;
using System;
using System.Collections.Generic;
using UnityEngine;
using TABGPhoton;
using Newtonsoft.Json;

namespace Landfall.StockMarket
{
    public static class PlayFabStockMarketManager
    {
        private const string MAKE_IPO_FUNCTION = "makeIPOStockMarket";
        private const string STOCK_LEADERBOARD_STAT_NAME = "StockValue";
        private const string STOCK_BUY_FUNCTION = "buyStock";
        private const string STOCK_SELL_FUNCTION = "sellStock";
        private const string GET_STOCK_DATA_FUNCTION = "getStockData";

        /// <summary>
        /// Shared by every reader; StocksInPossession returns this same list, not a copy.
        /// </summary>
        static List<InternalStockDataWrapper> _stocksInPossession = new List<InternalStockDataWrapper>();
        public static List<InternalStockDataWrapper> StocksInPossession => _stocksInPossession;

        private static bool m_Inited = false;

        public static string CurrentSelectedStock { get; private set; }

        public static void Init()
        {
            // Guards against registering the title-data listener more than once.
            if (m_Inited) return;

            m_Inited = true;

            AddListeners();
        }

        private static void AddListeners()
        {
            PlayFabManager.AddKeyAction(PlayfabKeys.OWNED_STOCK_KEY, OnStockOwnedChanged);
        }

        public static void SelectCurrentStock(string stockName)
        {
            CurrentSelectedStock = stockName;
        }


        public static void MakeIPO()
        {
            // On success the IPO chains into GetStocks, which then buys one share of the first
            // leaderboard entry.
            PlayFabManager.RunCloudScript(MAKE_IPO_FUNCTION, "ExampleTrader", OnIpoSuccess, OnIPOError);
        }

        public static void GetStocks()
        {
            PlayFabManager.GetLeaderboard(STOCK_LEADERBOARD_STAT_NAME, OnGetStocks, OnStockFail);
        }

        public static void AddOwnedStock(string stockName, string stockID, int nrOfStocksOwned)
        {

            Debug.Log($"Adding new owned stock! {stockName} ID: {stockID} Nr: {nrOfStocksOwned}");

            _stocksInPossession.Add(new InternalStockDataWrapper(stockName, stockID, nrOfStocksOwned));
        }

        public static void RemoveOwnedStock(string stockID)
        {

            // Removes only the first entry with that ID.
            _stocksInPossession.Remove(_stocksInPossession.Find(s => s.StockID == stockID));

        }

        public static void GetStockInfo(string stockID, Action<ExecuteCloudScriptResult> OnDone, Action<PlayFabError> OnError)
        {
            Debug.Log($"Getting stock info for: {stockID} ...");
            // The anonymous object's property takes its name, stockID, from the variable, so the
            // cloud script receives an argument with that name.
            PlayFabManager.RunCloudScript(GET_STOCK_DATA_FUNCTION, new { stockID }, OnDone, OnError);
        }

        private static void OnStockFail(PlayFabError obj)
        {
            Debug.LogError($"Get Stocks failed: {obj.ErrorMessage}");
        }

        private static void OnGetStocks(GetLeaderboardResult obj)
        {
            Debug.Log($"Got Stocks: {obj.Leaderboard.Count}");

            foreach (var iter in obj.Leaderboard)
            {
                Debug.Log($"Stock: {iter.PlayFabId} Value: {iter.StatValue}");
            }
            // An empty leaderboard ends the IPO chain without a purchase.
            if (obj.Leaderboard.Count > 0)
                BuyStock(obj.Leaderboard[0].PlayFabId, 1, OnStockBuySucess, OnStockBuyError);
        }

        public static void BuyStock(string stockID, int nrOfStocks, Action<ExecuteCloudScriptResult> OnStockBuyAction, Action<PlayFabError> OnStockBuyError)
        {
            // The ID is copied into a local named stockName so the anonymous argument carries a
            // stockName property; SellStock does the same.
            string stockName = stockID;
            Debug.Log($"Requesting to buy: {nrOfStocks} : {stockID} Stocks!");
            PlayFabManager.RunCloudScript(STOCK_BUY_FUNCTION, new { stockName, nrOfStocks }, OnStockBuyAction, OnStockBuyError);
        }

        public static void SellStock(string stockID, int nrOfStocks, Action<ExecuteCloudScriptResult> OnStockSellAction, Action<PlayFabError> OnStockSellError)
        {
            string stockName = stockID;
            Debug.Log($"Requesting to sell: {nrOfStocks} : {stockID} Stocks!");
            PlayFabManager.RunCloudScript(STOCK_SELL_FUNCTION, new { stockName, nrOfStocks }, OnStockSellAction, OnStockSellError);
        }


        private static void OnStockBuyError(PlayFabError obj)
        {
            Debug.LogError($"Error buying stock: {obj.ErrorMessage}");
        }

        private static void OnStockBuySucess(ExecuteCloudScriptResult obj)
        {
            Debug.Log($"Buying Stock: {obj.FunctionResult}");
            foreach (LogStatement log in obj.Logs)
            {
                Debug.Log($"Stock Logs: {log.Message}");
            }
        }

        private static void OnIPOError(PlayFabError obj)
        {
            Debug.LogError($"Error making ipo: {obj.ErrorMessage}");
        }

        private static void OnIpoSuccess(ExecuteCloudScriptResult obj)
        {
            Debug.Log($"Successfully made IPO: {obj.FunctionName} Result: {obj.FunctionResult}");
            foreach (LogStatement log in obj.Logs)
            {
                Debug.Log($"IPO Logs: {log.Message}");
            }


            GetStocks();
        }



        private static void OnStockOwnedChanged()
        {
            // The title data is expected to be a JSON object mapping stock ID to count text, such
            // as {"A":"3"}.
            Dictionary<string, string> dict =
          JsonConvert.DeserializeObject<Dictionary<string, string>>(PlayFabManager.GetPlayerTitleData(PlayfabKeys.OWNED_STOCK_KEY));
            // Cleared first, so the list mirrors the title data exactly instead of accumulating
            // duplicates.
            _stocksInPossession.Clear();
            foreach (var kvPairs in dict)
            {
                // Every entry gets the name "Stock". int.Parse throws on a count that is not
                // numeric.
                AddOwnedStock("Stock", kvPairs.Key, int.Parse(kvPairs.Value));
            }
        }

    }

}
