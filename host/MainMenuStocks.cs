// The main menu's stock market, opened by the Stocks button: the portfolio page (page 4, where a trade
// returns to) lists the owned stocks as cells, a click on a cell selects its stock and ViewStock shows
// it on the stock page (page 3) with its Buy and Sell buttons and share count. The cell after the
// owned ones (NewStock) lists the player on the market, which also buys one share of the top stock
// (PlayFabStockMarketManager.MakeIPO). WakeUpPlayFab signs in again when the market first opens, which
// reloads the owned stocks. Pages 0 to 2 are pages that no class of this tree fills; they stay empty.
using Landfall.StockMarket;
using Landfall.StockMarket.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class MainMenuScene
    {
        private static void BuildStockMarket(Transform canvas, Transform main)
        {
            GameObject market = Ui.Object(canvas, "StockMarket", false);
            market.AddComponent<StockMarketHandler>();
            var navigation = market.AddComponent<StockMarketNavigation>();
            market.AddComponent<WakeUpPlayFab>();
            Scenes.Wire(Ui.Button(main, "Stocks"), () => market.SetActive(true));

            GameObject stockPage = Ui.Object(market.transform, "StockPage", false);
            Transform page = stockPage.transform;
            var stock = stockPage.AddComponent<Stock_Page_UI>();
            Fields.Set(stock, "m_StockNameText", Ui.Text(page, "StockName"));
            Fields.Set(stock, "m_OwnersText", Ui.Text(page, "Owners"));
            Fields.Set(stock, "m_StockPriceText", Ui.Text(page, "StockPrice"));
            Fields.Set(stock, "m_TotalValueText", Ui.Text(page, "TotalValue"));
            Fields.Set(stock, "m_NrOfStocksInput", Ui.InputField(page, "Count", "1"));
            Fields.Set(stock, "m_BuyButton", Ui.Button(page, "Buy"));
            Fields.Set(stock, "m_SellButton", Ui.Button(page, "Sell"));
            Scenes.Wire(Ui.Button(page, "Portfolio"), () => navigation.GoToPageWithID(4));
            Scenes.Wire(Ui.Button(page, "CloseStocks"), () => market.SetActive(false));

            GameObject portfolio = Ui.Object(market.transform, "Portfolio");
            var ownership = portfolio.AddComponent<Stock_Ownership_UI>();
            Transform grid = Ui.Object(portfolio.transform, "OwnedStocks").transform;
            Scenes.Wire(Ui.Button(portfolio.transform, "ViewStock"), () =>
            {
                navigation.GoToPageWithID(3);
                stock.Init();
            });
            Scenes.Wire(Ui.Button(portfolio.transform, "CloseStocks"), () => market.SetActive(false));

            GameObject cell = Ui.Object(market.transform, "StockCell", false);
            cell.AddComponent<Image>();
            cell.AddComponent<Button>();
            Fields.Set(cell.AddComponent<Stock_Owned_Cell_UI>(), "m_StockNameText", Ui.Text(cell.transform, "StockCellName"));
            Button newStock = Ui.Button(market.transform, "NewStock");
            newStock.gameObject.SetActive(false);
            Scenes.Wire(newStock, PlayFabStockMarketManager.MakeIPO);
            Fields.Set(ownership, "m_StockCell", cell);
            Fields.Set(ownership, "m_EmptyStockCell", newStock.gameObject);
            Fields.Set(ownership, "m_Grid", grid);

            navigation.pages = new[]
            {
                Ui.Object(market.transform, "Page0", false),
                Ui.Object(market.transform, "Page1", false),
                Ui.Object(market.transform, "Page2", false),
                stockPage,
                portfolio,
            };
        }
    }
}
