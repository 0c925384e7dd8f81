/*
 * Shows blessing visuals in indexed slots. AddGloria starts the Init coroutine of the chosen slot
 * with the given Curse, and RemoveGloria hides that slot's root.
 */
using Shapes;
using UnityEngine;

public class GloriaHandler : MonoBehaviour
{
    public BlessingVisualizerInstance[] blessings = new BlessingVisualizerInstance[3];

    private int currentGlorias;
    private static TABGMaterialDatabase m_MaterialDataBase;


    public void AddGloria(Curse blessing, int slot)
    {
        // Exceptions raised while starting the coroutine, including one from an out-of-range slot,
        // are caught and logged rather than passed on.
        try
        {
            StartCoroutine(blessings[slot].Init(blessing));
        }
        catch
        {
            Debug.LogError("Seems like we got a shapes error");
        }
    }

    public void RemoveGloria(int index)
    {
        blessings[index].root.SetActive(false);
    }
}
