/*
 * Copies a set of Item_ settings from PlayerPrefs into static ints so other code can read them
 * directly. ReadOptions runs at Start and again after every OptionsButton save. No default is
 * passed, so a missing key reads as 0.
 */
using UnityEngine;

public class PDSOptions : MonoBehaviour
{
    /// <summary>
    /// The stored integers are kept as they are; nothing is scaled here.
    /// </summary>
    public static int spawnType;
    public static int spawnRate;
    public static int sprayForce;
    public static int spraySpread;
    public static int dropSize;
    public static int minScale;
    public static int maxScale;
    public static int eraserSize;
    public static int eraserStrength;
    public static int objectDrag;
    public static int dragWhen;

    // Use this for initialization
    void Start()
    {
        ReadOptions();
    }

    public static void ReadOptions()
    {
        spawnType = PlayerPrefs.GetInt("Item_Spawn");
        spawnRate = PlayerPrefs.GetInt("Item_Rate");
        sprayForce = PlayerPrefs.GetInt("Item_SprayForce");
        spraySpread = PlayerPrefs.GetInt("Item_SpraySpread");
        dropSize = PlayerPrefs.GetInt("Item_DropSize");
        minScale = PlayerPrefs.GetInt("Item_MinScale");
        maxScale = PlayerPrefs.GetInt("Item_MaxScale");
        eraserSize = PlayerPrefs.GetInt("Item_EraserSize");
        eraserStrength = PlayerPrefs.GetInt("Item_EraserStrength");
        objectDrag = PlayerPrefs.GetInt("Item_ObjectDrag");
        dragWhen = PlayerPrefs.GetInt("Item_DragWhen");
    }


}
