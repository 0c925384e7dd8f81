/*
 * Detail page for the selected stock. Init reads CurrentSelectedStock and requests that stock's
 * data from the cloud script, and the reply fills the text fields and the handler's current price.
 * The buy and sell buttons validate the typed quantity, send the request for the stock loaded by
 * Init, and navigate to page 4 on success.
 */
using Newtonsoft.Json;
using PlayFab.ClientModels;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Landfall.StockMarket
{
    public class Stock_Page_UI : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI m_OwnersText;

        [SerializeField]
        private TextMeshProUGUI m_StockPriceText;

        [SerializeField]
        private TextMeshProUGUI m_TotalValueText;

        [SerializeField]
        private TextMeshProUGUI m_StockNameText;

        [SerializeField]
        private Button m_SellButton;

        [SerializeField]
        private Button m_BuyButton;

        [SerializeField]
        private TMP_InputField m_NrOfStocksInput;

        /// <summary>
        /// Found in the parents at Awake; receives the latest price.
        /// </summary>
        private StockMarketHandler m_StockHandler;
        private string m_CurrentStock;


        private void Awake()
        {
            InitReferences();
            InitListeners();
        }

        private void InitReferences()
        {
            m_StockHandler = GetComponentInParent<StockMarketHandler>();
        }

        /// <summary>
        /// Must run after a stock has been selected, because it captures the ID that the buy and
        /// sell buttons later use.
        /// </summary>
        public void Init()
        {
            m_CurrentStock = PlayFabStockMarketManager.CurrentSelectedStock;
            PlayFabStockMarketManager.GetStockInfo(m_CurrentStock, OnStockDataRetrieved, OnPlayfabError);
        }




        private void OnPlayfabError(PlayFab.PlayFabError obj)
        {
            Debug.LogError("There was an error loading the stock: " + obj.ErrorMessage);
        }

        private void OnStockDataRetrieved(ExecuteCloudScriptResult obj)
        {
            // FunctionResult must be a JSON string of string-to-string pairs.
            Dictionary<string, string> jsonResult = JsonConvert.DeserializeObject<Dictionary<string,string>>((string)obj.FunctionResult);
            jsonResult.TryGetValue("isOk", out string isOk);
            // A missing isOk leaves null, which Boolean.Parse rejects by throwing, so the reply
            // must always carry isOk.
            if (System.Boolean.Parse(isOk) == true)
            {
                // Process result

                string stockName = jsonResult["StockName"];
                string nrOfOwners = jsonResult["Owners"];
                string stockValue = jsonResult["StockValue"];

                int value = int.Parse(stockValue);

                Debug.Log("Retrieved stock Data: " + stockName + " : " + nrOfOwners + " : " + stockValue);


                m_OwnersText.text = "Owners\n" + nrOfOwners;
                m_StockPriceText.text = "Stock Price\n" + stockValue;
                m_StockNameText.text = stockName;
                // Total is price times owners; for example, a price of 50 with 3 owners shows
                // "Total Value\n150".
                m_TotalValueText.text = "Total Value\n" + (value * int.Parse(nrOfOwners)).ToString();

                // Stored as the parsed integer, so a non-integer StockValue throws before the
                // fields are set.
                m_StockHandler.currentPrice = value;

            }
            else
            {
                // Handle error
                Debug.Log("Error getting stock Data: " + jsonResult["errorMessage"]);
            }


        }

        private void InitListeners()
        {
            m_BuyButton.onClick.AddListener(OnBuyClicked);
            m_SellButton.onClick.AddListener(OnSellClicked);
        }

        private void OnSellClicked()
        {
            Debug.Log("Sell clicked!");
            // Text that does not parse is logged and nothing is sent.
            if (int.TryParse(m_NrOfStocksInput.text, out int nrOfStocks) == false)
            {
                Debug.LogError("Error Parsing number of stocks");
                return;
            }

            // Zero or negative quantities are logged and no request is made.
            if (nrOfStocks <= 0)
            {
                Debug.LogError("Cant buy Zero or Negative Amount of stocks");
            }
            else
            {
                PlayFabStockMarketManager.SellStock(m_CurrentStock, nrOfStocks, OnSellSuccess, OnTransactionError);
            }

        }



        private void OnBuyClicked()
        {
            Debug.Log("Buy clicked!");
            if (int.TryParse(m_NrOfStocksInput.text, out int nrOfStocks) == false)
            {
                Debug.LogError("Error Parsing number of stocks");
                return;
            }

            if (nrOfStocks <= 0)
            {
                Debug.LogError("Cant buy Zero or Negative Amount of stocks");
            }
            else
            {
                PlayFabStockMarketManager.BuyStock(m_CurrentStock, nrOfStocks, OnBuySuccess, OnTransactionError);
            }
        }

        private void OnTransactionError(PlayFab.PlayFabError obj)
        {
            Debug.Log("Transaction stock errror!" + obj.ErrorMessage);
            
        }

        private void OnBuySuccess(ExecuteCloudScriptResult obj)
        {
            Debug.Log("Buy stock success!" + obj.FunctionName);
            foreach (LogStatement log in obj.Logs)
            {
                Debug.Log("Logs: " + log.Message);
            }

            // The same page ID is used after both buy and sell success.
            StockMarketNavigation.Instance.GoToPageWithID(4);
        }

        private void OnSellSuccess(ExecuteCloudScriptResult obj)
        {
            Debug.Log("Sell stock success!" + obj.FunctionName);
            foreach (LogStatement log in obj.Logs)
            {
                Debug.Log("Logs: " + log.Message);
            }

            StockMarketNavigation.Instance.GoToPageWithID(4);
        }
    }

}
