/*
 * Overrides the map water height with this object's height while it is enabled, and restores the
 * default water height when it is disabled. Every step is skipped when no MapSettings instance
 * exists.
 */
using UnityEngine;

public class TempWaterHeight : MonoBehaviour
{
    private void OnDisable()
    {
        if (MapSettings.instance != null)
        {
            MapSettings.ResetWaterHeight();
            MapSettings.instance.overRideOceanWater = false;
        }
    }

    void Start()
    {
        if(MapSettings.instance != null)
        {
            MapSettings.currentWaterHeight = transform.position.y;
            MapSettings.instance.overRideOceanWater = true;
        }
    }

    private void OnEnable()
    {
        if (MapSettings.instance != null)
        {
            MapSettings.currentWaterHeight = transform.position.y;
            MapSettings.instance.overRideOceanWater = true;
        }
    }
}
