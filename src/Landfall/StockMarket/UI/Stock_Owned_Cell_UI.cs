/*
 * List cell that shows a stock's name and makes it the shared current selection when clicked.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Landfall.StockMarket.UI
{
    public class Stock_Owned_Cell_UI : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI m_StockNameText;

        string m_StockName;

        public void Init(string stockName)
        {

            m_StockName = stockName;
            m_StockNameText.text = m_StockName;

            InitListeners();
        }

        private void InitListeners()
        {
            // Requires a Button on the same GameObject. Each Init call adds another listener, so
            // Init should run once per cell.
            GetComponent<Button>().onClick.AddListener(() =>
            {
                PlayFabStockMarketManager.SelectCurrentStock(m_StockName);
            });
        }
    }

}
