/*
 * Rebuilds the grid of owned stocks each time the panel is enabled, with one cell per owned entry
 * plus a trailing empty cell.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Landfall.StockMarket.UI
{
    public class Stock_Ownership_UI : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_StockCell;

        [SerializeField]
        private GameObject m_EmptyStockCell;

        [SerializeField]
        private Transform m_Grid;

        private void OnEnable()
        {
            Populate();
        }

        private void Clear()
        {
            // Destroy takes effect at the end of the frame, so the old children remain present
            // while the new cells are added after them.
            for (int i = m_Grid.childCount - 1; i >= 0; i--)
            {
                Destroy(m_Grid.GetChild(i).gameObject);
            }
        }

        private void Populate()
        {
            Clear();

            List<InternalStockDataWrapper> stocksInPossession = PlayFabStockMarketManager.StocksInPossession;

            for (int i = 0, size = stocksInPossession.Count; i < size; i++)
            {
                var newStock = Instantiate(m_StockCell, m_Grid);
                // Cells are labelled with the stock ID, and that ID is what a click selects.
                newStock.GetComponent<Landfall.StockMarket.UI.Stock_Owned_Cell_UI>().Init(stocksInPossession[i].StockID);
                newStock.SetActive(true);
            }
            
            // The empty cell is added even when nothing is owned, and always comes last.
            Instantiate(m_EmptyStockCell, m_Grid).SetActive(true);
        }
    }

}
