/*
 * Calls ManagedFixedUpdate on each registered Balance every physics step, in the order added. Add
 * does not check for duplicates, so a handler added twice runs twice per step. The last instance
 * to wake owns Instance and releases it only if it is still the current one.
 */
using System.Collections.Generic;
using UnityEngine;

public class GlobalBalance : MonoBehaviour
{
    private static GlobalBalance m_instance;
    public static GlobalBalance Instance { get { return m_instance; } }

    private List<Balance> m_balances = new List<Balance>();

    void Awake()
    {
        Debug.Log("Awoke balance");
        m_instance = this;
    }

    void FixedUpdate()
    {
        for (int i = 0; i < m_balances.Count; i++)
        {
            m_balances[i].ManagedFixedUpdate();
        }
    }


    void OnDestroy()
    {
        if (m_instance == this)
        {
            m_instance = null;
        }
    }

    public void Add(Balance handler)
    {
        m_balances.Add(handler);
    }

    public void Remove(Balance handler)
    {
        m_balances.Remove(handler);
    }
}
