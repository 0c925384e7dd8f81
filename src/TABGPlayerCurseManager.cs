/*
 * Keeps per-player counts of blessings held in a bag, three blessing slots, and a list of curses.
 * Callers read the slots and curses through getters that return the live collections.
 */
using System.Collections.Generic;
using UnityEngine;

public class TABGPlayerCurseManager
{
    /// <summary>
    /// Maps a blessing index to how many of it are in the bag.
    /// </summary>
    private Dictionary<int, int> m_CursesInBag;
    private List<int> m_Curses;
    private int[] m_Blessings;
    private const int NUMBER_OF_BLESSINGS = 3;

    public TABGPlayerCurseManager()
    {
        m_Curses = new List<int>();
        m_Blessings = new int[NUMBER_OF_BLESSINGS];
        m_CursesInBag = new Dictionary<int, int>();

        // -1 marks an empty blessing slot.
        m_Blessings[0] = -1; 
        m_Blessings[1] = -1; 
        m_Blessings[2] = -1; 
    }

    public void AddBlessingInBag(int blessingIndex)
    {
        if (m_CursesInBag.ContainsKey(blessingIndex))
        {
            m_CursesInBag[blessingIndex]++;
        }
        else
        {
            m_CursesInBag.Add(blessingIndex, 1);
        }
    }

    public void RemoveBlessingFromBag(int blessingIndex)
    {
        if (m_CursesInBag.ContainsKey(blessingIndex))
        {
            // Decrementing leaves the key in place, so a count that reaches zero is still stored
            // and is returned as 0.
            m_CursesInBag[blessingIndex]--;
        }
        else
        {
            Debug.LogError("Cannot remove blessing: " + blessingIndex + " From bag!");
        }
    }

    public int HasBlessingsInBag(int blessingIndex)
    {
        if (m_CursesInBag.ContainsKey(blessingIndex))
        {
            return m_CursesInBag[blessingIndex];
        }
        else
        {
            return 0;
        }
    }

    public void ReplaceBlessings(int b1, int b2, int b3)
    {
        // This assigns a new array, so an array obtained earlier from GetBlessings no longer
        // reflects the slots.
        m_Blessings = new int[] { b1, b2, b3 };
    }

    public void AddBlessing(int index, int newBlessing)
    {
        // index must be 0 to 2, or the array access throws.
        m_Blessings[index] = newBlessing;
    }

    public void AddCurse(int newCurse)
    {
        // Duplicates are allowed, and RemoveCurse removes only the first matching entry.
        m_Curses.Add(newCurse);
    }

    public void RemoveCurse(int curseToRemove)
    {
        if (m_Curses.Contains(curseToRemove))
        {
            m_Curses.Remove(curseToRemove);
        }
    }

    public List<int> GetCurses()
    {
        // Returns the internal list itself, so changes made by the caller affect this manager.
        return m_Curses;
    }

    public int[] GetBlessings()
    {
        return m_Blessings;
    }
}
