/*
 * At Start, destroys every active AudioListener it finds and then adds one here, so this object
 * holds the only listener.
 */
using UnityEngine;

public class OneAudioListener : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        AudioListener[] fuckThis = Object.FindObjectsOfType<AudioListener>();
        for (int i = 0; i < fuckThis.Length; i++)
        {
            Destroy(fuckThis[i]);
        }
        gameObject.AddComponent<AudioListener>();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
