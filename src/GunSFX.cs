/*
 * Plays FMOD one-shot events for a weapon's shooting, reloading, pickup, empty, drop, holster and
 * suppressed sounds, using event paths set in the inspector. Each call fires a new instance and
 * keeps no handle to it.
 */
using FMODUnity;
using UnityEngine;

public class GunSFX : MonoBehaviour
{
    [EventRef]
	public string shootSound;
    [EventRef]
    public string reloadSound;
    [EventRef]
    public string pickupSound;
    [EventRef]
    public string emptySound;
    [EventRef]
    public string dropSound;
    [EventRef]
    public string holsterSound;
    [EventRef]
    public string supressedSound;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Shoot and suppressed sounds take their position from the caller; the other sounds play at
    /// this object's position at the time of the call.
    /// </summary>
    public void PlayShootSound(Vector3 playPos)
    {
        RuntimeManager.PlayOneShot(shootSound, playPos);
    }
    public void PlayReloadSound()
    {
        RuntimeManager.PlayOneShot(reloadSound, transform.position);
    }
    public void PlayPickupSound()
    {
        RuntimeManager.PlayOneShot(pickupSound, transform.position);
    }
    public void PlayEmptySound()
    {
        RuntimeManager.PlayOneShot(emptySound, transform.position);
    }
    public void PlayDropSound()
    {
        RuntimeManager.PlayOneShot(dropSound, transform.position);
    }
    public void PlayHolsterSound()
    {
        RuntimeManager.PlayOneShot(holsterSound, transform.position);
    }

    public void PlaySupressedSound(Vector3 playPos)
    {
        RuntimeManager.PlayOneShot(supressedSound, playPos);
    }
}
