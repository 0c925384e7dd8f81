/*
 * Acts as the scene hub that calls ManagedFixedUpdate on every registered AnimationObject once per
 * physics step, in registration order. The latest instance to wake becomes Instance, and on
 * destroy it clears that reference only if it is still the current one.
 */
using System.Collections.Generic;
using UnityEngine;

public class GlobalAnimationObject : MonoBehaviour
{
    private static GlobalAnimationObject m_instance;
    public static GlobalAnimationObject Instance { get { return m_instance; } }

    private List<AnimationObject> m_animationObjects = new List<AnimationObject>();

    void Awake()
    {
        m_instance = this;
    }

    void FixedUpdate()
    {
        for (int i = 0; i < m_animationObjects.Count; i++)
        {
            m_animationObjects[i].ManagedFixedUpdate();
        }
    }


    void OnDestroy()
    {
        if (m_instance == this)
        {
            m_instance = null;
        }
    }

    public void Add(AnimationObject handler)
    {
        m_animationObjects.Add(handler);
    }

    public void Remove(AnimationObject handler)
    {
        m_animationObjects.Remove(handler);
    }
}
