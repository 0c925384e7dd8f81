/*
 * Plays the FMOD event in effect as a one-shot at a given point or at this object's position, at
 * full volume and pitch unless these are passed in. One overload plays any event path it is given.
 */
using UnityEngine;
using FMODUnity;

public class OneShotSFX : MonoBehaviour
{
    [EventRef]
    public string effect;

    public void PlayEffectOnThisPosition()
    {
        Play(transform.position); 
    }

    public void Play(Vector3 playPos, float volume, float pitch)
    {
        RuntimeManager.PlayOneShot(effect, playPos, volume, pitch);
    }

    public void Play(Vector3 playPos)
    {
        RuntimeManager.PlayOneShot(effect, playPos, 1, 1);
    }

    public void Play()
    {
        Play(transform.position);

    }
    public void Play(string effectString, Vector3 position)
    {
        RuntimeManager.PlayOneShot(effectString, position, 1, 1);

    }
}
