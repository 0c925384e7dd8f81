/*
 * Declares a static instance accessor and a private list for DragHandler entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class GlobalDragHandler : MonoBehaviour
{
    private static GlobalDragHandler m_instance;
    public static GlobalDragHandler Instance { get { return m_instance; } }

    private List<DragHandler> m_dragHandlers = new List<DragHandler>();
}
