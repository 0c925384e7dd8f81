/*
 * Tracks the player's money and notifies listeners of the balance. When offline, Start adds
 * EditorMoney to a starting balance of zero. Buy deducts only when the balance covers the cost,
 * and MoneyChanged overwrites the balance outright. Every change, as well as Start and OnEnable,
 * pushes the current value to all listeners.
 */
using System;
using UnityEngine;

public class GM_Money : MonoBehaviour
{
    public int EditorMoney = 100000;
    public static GM_Money instance;

    public int Money { get; private set; }

    private Action<int> MoneyUpdatedAction;
    /// <summary>
    /// Invokes every listener, not just the new one, so a new subscriber receives the current
    /// balance at once.
    /// </summary>
    internal void AddMoneyUpdatedAction(Action<int> moneyUpdated)
    {
        MoneyUpdatedAction += moneyUpdated;
        MoneyUpdatedAction?.Invoke(Money);
    }

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        if (!Landfall.Network.PhotonServerConnector.IsNetworkMatch)
            Money += EditorMoney;

        MoneyUpdatedAction?.Invoke(Money);
    }

    private void OnEnable()
    {
        MoneyUpdatedAction?.Invoke(Money);
    }

    public bool CanBuy(int cost)
    {
        // A cost equal to the balance is affordable: a cost of 100 with 100 in hand leaves 0.
        return cost <= Money;
    }

    public bool Buy(int cost)
    {
        if (CanBuy(cost))
        {
            Money -= cost;
            MoneyUpdatedAction?.Invoke(Money);
            return true;
        }
        else
        {
            return false;
        }
    }

    public void MoneyChanged(int newMoney)
    {
        Money = newMoney;
        MoneyUpdatedAction?.Invoke(Money);
    }
}
