/*
 * Lets MonoBehaviours share one FixedUpdate. Each ManagedFixedUpdateObject registers with the
 * handler in Start and unregisters in OnDestroy, and the handler calls ManagedFixedUpdate on each
 * of them every physics step. The handler publishes Instance in its own Start, so registration
 * needs the handler to start before any object does.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class ManagedFixedUpdateObject : MonoBehaviour
{
    protected virtual void Start()
    {
        ManagedFixedUpdateHandler.Instance.Add(this);
    }

    protected virtual void OnDestroy()
    {
        // The handler may already be destroyed during teardown, so removal is skipped when
        // Instance is null.
        if (ManagedFixedUpdateHandler.Instance != null)
        {
            ManagedFixedUpdateHandler.Instance.Remove(this);
        }
    }

    public abstract void ManagedFixedUpdate();
}

public class ManagedFixedUpdateHandler : MonoBehaviour
{
    private static ManagedFixedUpdateHandler m_instance;
    public static ManagedFixedUpdateHandler Instance { get { return m_instance; } }

    private List<ManagedFixedUpdateObject> m_updateObjects = new List<ManagedFixedUpdateObject>();

    void Start()
    {
        m_instance = this;
    }

    void FixedUpdate()
    {
        for (int i = 0; i < m_updateObjects.Count; i++)
        {
            m_updateObjects[i].ManagedFixedUpdate();
        }
    }


    void OnDestroy()
    {
        if (m_instance == this)
        {
            m_instance = null;
        }
    }

    public void Add(ManagedFixedUpdateObject obj)
    {
        m_updateObjects.Add(obj);
    }

    public void Remove(ManagedFixedUpdateObject obj)
    {
        m_updateObjects.Remove(obj);
    }
}
