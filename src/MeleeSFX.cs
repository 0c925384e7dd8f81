/*
 * Plays FMOD one-shot events for a melee weapon: the swing, a hit on a damageable target, and a
 * surface-specific sound when the weapon strikes the world. Event paths are set in the inspector,
 * and the weapon calls these methods and supplies the surface ID.
 */
using UnityEngine;

public class MeleeSFX : MonoBehaviour
{
    [FMODUnity.EventRef]
    public string swingSound;
    [FMODUnity.EventRef]
    public string hitSound;
    [FMODUnity.EventRef]
    public string Ground;
    [FMODUnity.EventRef]
    public string Stone;
    [FMODUnity.EventRef]
    public string Wood;
    [FMODUnity.EventRef]
    public string Metal;
    [FMODUnity.EventRef]
    public string Meat;
    [FMODUnity.EventRef]
    public string Water;
    [FMODUnity.EventRef]
    public string Asphalt;
    [FMODUnity.EventRef]
    public string hitOther;

    void Start()
    {
    }

    void Update()
    {
    }

    public void PlaySwingSound()
    {
        FMODUnity.RuntimeManager.PlayOneShot(swingSound, transform.position);
    }

    /// <summary>
    /// The hitOther event plays only when hitmark is true, without a position argument, in addition
    /// to the positioned hit sound.
    /// </summary>
    public void PlayHitSound(bool hitmark)
    {
        if (hitmark)
        {
            FMODUnity.RuntimeManager.PlayOneShot(hitOther);
        }
        FMODUnity.RuntimeManager.PlayOneShot(hitSound, transform.position);
    }

    /// <summary>
    /// IDs 0 to 6 map in order to ground, stone, wood, metal, meat, water and asphalt; any other ID
    /// plays nothing.
    /// </summary>
    public void PlayHitWallSound(int materialID)
    {
        switch (materialID)
        {
            case 0:
                FMODUnity.RuntimeManager.PlayOneShot(Ground, transform.position);
                break;
            case 1:
                FMODUnity.RuntimeManager.PlayOneShot(Stone, transform.position);
                break;
            case 2:
                FMODUnity.RuntimeManager.PlayOneShot(Wood, transform.position);
                break;
            case 3:
                FMODUnity.RuntimeManager.PlayOneShot(Metal, transform.position);
                break;
            case 4:
                FMODUnity.RuntimeManager.PlayOneShot(Meat, transform.position);
                break;
            case 5:
                FMODUnity.RuntimeManager.PlayOneShot(Water, transform.position);
                break;
            case 6:
                FMODUnity.RuntimeManager.PlayOneShot(Asphalt, transform.position);
                break;
        }
    }
}
