/*
 * In about one frame in a thousand on average, runs a scene-wide FindObjectsOfType<GameObject>
 * search 100 times and stores the last result in allObjects.
 */
using UnityEngine;

public class FindAllOBjectsAndCalculateAvaragePositionInScene : MonoBehaviour
{
    GameObject[] allObjects;
    public Vector3 avaragePosition;

    // Update is called once per frame
    void Update()
    {
        int randomfac = 0;

        if (Random.value < 0.001f)
        {
            randomfac = 100;
        }
        if (randomfac > 0)
        {
            for (int i = 0; i < randomfac; i++)
            {
                allObjects = FindObjectsOfType<GameObject>();
            }
        }
    }
}
