/*
 * Writes the same log message to the console a hundred times every frame while enabled.
 */
using UnityEngine;
using TMPro;

public class Lag : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < 100; i++) {
            Debug.Log("LAAG");
        }
    }
}
