/*
 * Maps a hit material number to one of seven FMOD event paths and plays that event as a one-shot
 * at the given position. The numbers run 0 to 6 in the order the fields are declared: ground,
 * stone, wood, metal, meat, water, asphalt. Any other number plays nothing, and each call plays at
 * most one sound.
 */
using UnityEngine;
using FMODUnity;

public class OneShotSFXGroundType : MonoBehaviour
{
    [EventRef]
    public string Ground;

    [EventRef]
    public string Stone;

    [EventRef]
    public string Wood;

    [EventRef]
    public string Metal;

    [EventRef]
    public string Meat;

    [EventRef]
    public string Water;

    [EventRef]
    public string Asphalt;

    public void PlaySound(int hitMaterialID, Vector3 playPosition)
    {
        // GROUND
        if (hitMaterialID == 0)
            RuntimeManager.PlayOneShot(Ground, playPosition, 1, 1);
        // STONE
        if (hitMaterialID == 1)
            RuntimeManager.PlayOneShot(Stone, playPosition, 1, 1);
        // WOOD
        if (hitMaterialID == 2)
        {
            RuntimeManager.PlayOneShot(Wood, playPosition, 1, 1);
        }
        // METAL
        if (hitMaterialID == 3)
            RuntimeManager.PlayOneShot(Metal, playPosition, 1, 1);
        // MEAT
        if (hitMaterialID == 4)
            RuntimeManager.PlayOneShot(Meat, playPosition, 1, 1);
        // WATER
        if (hitMaterialID == 5)
            RuntimeManager.PlayOneShot(Water, playPosition, 1, 1);
        // ASPHALT
        if (hitMaterialID == 6)
            RuntimeManager.PlayOneShot(Asphalt, playPosition, 1, 1);

    }

}
