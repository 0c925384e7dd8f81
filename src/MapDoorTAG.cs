/*
 * Plays the CodeAnimationTABG on this object when OpenDoor is called.
 */
using UnityEngine;

public class MapDoorTAG : MonoBehaviour
{
    public void OpenDoor()
    {
        GetComponent<CodeAnimationTABG>().Play();
    }
}
