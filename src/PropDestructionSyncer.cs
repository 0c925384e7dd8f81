/*
 * Keeps the props destroyed in this match, such as trees smashed by vehicles, so that the match
 * has one list of what is gone. Reached through the static instance; HitTree adds a tree once.
 */
using System.Collections.Generic;
using UnityEngine;

public class PropDestructionSyncer
{
    public static readonly PropDestructionSyncer instance = new PropDestructionSyncer();

    private readonly List<GameObject> m_DestroyedProps = new List<GameObject>();

    public void HitTree(GameObject tree)
    {
        if (!m_DestroyedProps.Contains(tree))
        {
            m_DestroyedProps.Add(tree);
        }
    }
}
