/*
 * Shows GM_Money's balance as text with a dollar sign in front, so 2500 becomes "$2500".
 * Registering in Start relies on GM_Money.instance having been set in its Awake.
 */
using TMPro;
using UnityEngine;

public class GM_MoneyText : MonoBehaviour
{
    private void Start()
    {
        GM_Money.instance.AddMoneyUpdatedAction(MoneyUpdated);
    }

    private void MoneyUpdated(int newMoney)
    {
        GetComponent<TextMeshProUGUI>().text = "$" + newMoney.ToString();
    }
}
