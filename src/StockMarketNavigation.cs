/*
 * Switches between the stock market's pages: GoToPageWithID shows the page with that index and
 * hides the others. Reached through the static Instance set in Awake.
 */
using UnityEngine;

public class StockMarketNavigation : MonoBehaviour
{
    public GameObject[] pages = new GameObject[0];

    public static StockMarketNavigation Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    public void GoToPageWithID(int id)
    {
        for (int i = 0; i < pages.Length; i++)
        {
            pages[i].SetActive(i == id);
        }
    }
}
