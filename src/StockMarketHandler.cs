/*
 * Sits above the stock market pages and holds the price of the stock on show, which the stock
 * page writes when it has loaded the stock's data.
 */
using UnityEngine;

public class StockMarketHandler : MonoBehaviour
{
    public int currentPrice;
}
