/*
 * Stores per-level colours loaded lazily from Resources through Instance. GetColourByIndex maps
 * any out-of-range index to the first entry.
 */
using Sirenix.OdinInspector;
using UnityEngine;

[CreateAssetMenu]
public class TABGColourDatabase : SerializedScriptableObject
{
    [SerializeField]
    private LevelColors[] m_LevelColors;

    static TABGColourDatabase instance;

    public Color GetColourByIndex(int index)
    {
        // Index -1 and index Length both resolve to entry 0, but an empty array still throws.
        if (index < 0)
        {
            index = 0;
        }

        else if (index >= m_LevelColors.Length)
        {
            index = 0;
        }

        return m_LevelColors[index].UIColor;
    }

    public LevelColors[] GetColours()
    {
        return m_LevelColors;
    }

    public static TABGColourDatabase Instance
    {
        get
        {
            if (!instance)
            {
                instance = (TABGColourDatabase)Resources.Load("TABGColourDatabase");
            }
            return instance;
        }
    }
}
