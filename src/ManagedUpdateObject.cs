/*
 * Applies the same registration pattern to per-frame updates. Subclasses join
 * ManagedUpdateHandler's list in Start, leave it in OnDestroy, and receive ManagedUpdate from the
 * handler's single Update loop in the order they joined. The handler publishes Instance in its own
 * Start, so it must start before any subclass does.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A way to force update of multiple objects.
/// </summary>

public abstract class ManagedUpdateObject : MonoBehaviour
{
    protected virtual void Start()
    {
        ManagedUpdateHandler.Instance.Add(this);
    }

    protected virtual void OnDestroy()
    {
        // Skipping removal once the handler is gone keeps objects destroyed during scene teardown
        // from hitting a null reference.
        if (ManagedUpdateHandler.Instance != null)
        {
            ManagedUpdateHandler.Instance.Remove(this);
        }
    }

    public abstract void ManagedUpdate();
}

public class ManagedUpdateHandler : MonoBehaviour
{
    private static ManagedUpdateHandler m_instance;
    public static ManagedUpdateHandler Instance { get { return m_instance; } }

    private List<ManagedUpdateObject> m_updateObjects = new List<ManagedUpdateObject>();

    void Start()
    {
        m_instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < m_updateObjects.Count; i++)
        {
            m_updateObjects[i].ManagedUpdate();
        }
    }


    void OnDestroy()
    {
        if (m_instance == this)
        {
            m_instance = null;
        }
    }

    public void Add(ManagedUpdateObject obj)
    {
        m_updateObjects.Add(obj);
    }

    public void Remove(ManagedUpdateObject obj)
    {
        m_updateObjects.Remove(obj);
    }
}
