/*
 * Produces separate map layer images by showing one group of scene objects at a time and capturing
 * the screen. GetRefs fills four groups: map pieces plus the terrain root, points of interest,
 * roads, and the altar root. Each Prepare method hides every grouped object and then re-enables
 * only its own group, and the matching Go method saves a PNG under the persistent data path.
 * EnableAll turns every group back on.
 */
using UnityEngine;


public class TakeScreenShot : MonoBehaviour
{
    public GameObject[] map;
    public GameObject[] POI;
    public GameObject[] roads;
    public GameObject[] altars;
    GameObject[] allObjects;

    /// <summary>
    /// Run this while everything is active, because FindObjectsOfType skips inactive objects;
    /// calling it after a Prepare step would leave the hidden groups out.
    /// </summary>
    public void GetRefs()
    {
        TABG_Area[] _POI = FindObjectsOfType<TABG_Area>();
        var gameObjects = new System.Collections.Generic.List<GameObject>();

        for (int i = 0; i < _POI.Length; i++)
            gameObjects.Add(_POI[i].gameObject);

        POI = gameObjects.ToArray();


        MapObject[] _map = FindObjectsOfType<MapObject>();

        gameObjects = new System.Collections.Generic.List<GameObject>();

        for (int i = 0; i < _map.Length; i++)
            gameObjects.Add(_map[i].gameObject);

        //the terrain
        gameObjects.Add(FindObjectOfType<TerrainCollider>().transform.root.gameObject);

        map = gameObjects.ToArray();


        EasyRoads3Dv3.ERModularBase[] _roads = FindObjectsOfType<EasyRoads3Dv3.ERModularBase>();

        gameObjects = new System.Collections.Generic.List<GameObject>();

        for (int i = 0; i < _roads.Length; i++)
            gameObjects.Add(_roads[i].gameObject);

        roads = gameObjects.ToArray();


        // Only one altar is collected, and its root object stands in for the whole altar group.
        altars = new GameObject[1] { FindObjectOfType<Altar>().transform.root.gameObject };
    }

    void PrepareMap()
    {
        var gameObjects = new System.Collections.Generic.List<GameObject>();
        gameObjects.AddRange(map);
        gameObjects.AddRange(POI);
        gameObjects.AddRange(roads);
        gameObjects.AddRange(altars);

        // allObjects is rebuilt from the four arrays on each call, so the hide pass covers the
        // groups as GetRefs last filled them.
        allObjects = gameObjects.ToArray();

        //OFF
        for (int i = 0; i < allObjects.Length; i++)
            allObjects[i].SetActive(false);

        //ON
        for (int i = 0; i < map.Length; i++)
            map[i].SetActive(true);
    }

    void GoMap()
    {
        string loc = Application.persistentDataPath;
        Debug.Log(loc);
        // The last argument is the supersize factor, so the PNG is four times the game view
        // resolution on each axis. Unity writes the file at the end of the frame, so the Prepare
        // step for the same layer must already have run.
        ScreenCapture.CaptureScreenshot(loc + "/Map_Image.png", 4);
    }

    void PreparePOI()
    {
        var gameObjects = new System.Collections.Generic.List<GameObject>();
        gameObjects.AddRange(map);
        gameObjects.AddRange(POI);
        gameObjects.AddRange(roads);
        gameObjects.AddRange(altars);

        allObjects = gameObjects.ToArray();

        //OFF
        for (int i = 0; i < allObjects.Length; i++)
            allObjects[i].SetActive(false);

        //ON
        for (int i = 0; i < POI.Length; i++)
            POI[i].SetActive(true);
    }

    void GoPOI()
    {
        ScreenCapture.CaptureScreenshot(Application.persistentDataPath + "/POI_Image.png", 4);
    }

    void PrepareRoads()
    {
        var gameObjects = new System.Collections.Generic.List<GameObject>();
        gameObjects.AddRange(map);
        gameObjects.AddRange(POI);
        gameObjects.AddRange(roads);
        gameObjects.AddRange(altars);

        allObjects = gameObjects.ToArray();

        //OFF
        for (int i = 0; i < allObjects.Length; i++)
            allObjects[i].SetActive(false);

        //ON
        for (int i = 0; i < roads.Length; i++)
            roads[i].SetActive(true);
    }

    void GoRoads()
    {
        ScreenCapture.CaptureScreenshot(Application.persistentDataPath + "/Roads_Image.png", 4);
    }

    void PrepareAltars()
    {
        var gameObjects = new System.Collections.Generic.List<GameObject>();
        gameObjects.AddRange(map);
        gameObjects.AddRange(POI);
        gameObjects.AddRange(roads);
        gameObjects.AddRange(altars);

        allObjects = gameObjects.ToArray();

        //OFF
        for (int i = 0; i < allObjects.Length; i++)
            allObjects[i].SetActive(false);

        //ON
        for (int i = 0; i < altars.Length; i++)
            altars[i].SetActive(true);
    }

    void GoAltars()
    {
        ScreenCapture.CaptureScreenshot(Application.persistentDataPath + "/Altars_Image.png", 4);
    }

    void EnableAll()
    {
        var gameObjects = new System.Collections.Generic.List<GameObject>();
        gameObjects.AddRange(map);
        gameObjects.AddRange(POI);
        gameObjects.AddRange(roads);
        gameObjects.AddRange(altars);

        allObjects = gameObjects.ToArray();

        //ON
        for (int i = 0; i < allObjects.Length; i++)
            allObjects[i].SetActive(true);
    }
}
