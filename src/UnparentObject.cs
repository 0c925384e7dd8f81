/*
 * Go detaches obj from its parent and has RemoveAfterSeconds delete it after removeTime seconds.
 */
using UnityEngine;

public class UnparentObject : MonoBehaviour
{
    public GameObject obj;

    public float removeTime = 5f;

    public void Go()
    {
        obj.transform.parent = null;
        obj.AddComponent<RemoveAfterSeconds>().seconds = removeTime;
    }

    private void Update()
    {
    }
}
