/*
 * Drives every registered CollisionChecker through ManagedUpdate from a single Update per frame,
 * in registration order. Instance points to the most recently woken hub, and OnDestroy clears it
 * only if the destroyed hub is still current, so removing an older hub leaves a newer one in
 * place.
 */
using System.Collections.Generic;
using UnityEngine;

public class GlobalCollisionChecker : MonoBehaviour
{
    private static GlobalCollisionChecker m_instance;
    public static GlobalCollisionChecker Instance { get { return m_instance; } }

    private List<CollisionChecker> m_collisionCheckers = new List<CollisionChecker>();

    void Awake()
    { 
        m_instance = this;
    }

    void Update()
    {
        for (int i = 0; i < m_collisionCheckers.Count; i++)
        {
            m_collisionCheckers[i].ManagedUpdate();
        }
    }


    void OnDestroy()
    {
        if (m_instance == this)
        {
            m_instance = null;
        }
    }

    public void AddCollisionChecker(CollisionChecker handler)
    {
        m_collisionCheckers.Add(handler);
    }

    public void RemoveCollisionChecker(CollisionChecker handler)
    {
        m_collisionCheckers.Remove(handler);
    }
}
