/*
 * One stock the player owns, as PlayFabStockMarketManager keeps it in its possession list: the
 * stock's name, its id and how many shares are held.
 */
public class InternalStockDataWrapper
{
    public string StockName { get; }

    public string StockID { get; }

    public int NrOfStocksOwned { get; }

    public InternalStockDataWrapper(string stockName, string stockID, int nrOfStocksOwned)
    {
        StockName = stockName;
        StockID = stockID;
        NrOfStocksOwned = nrOfStocksOwned;
    }
}
