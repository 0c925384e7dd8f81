/*
 * Activates one random child at start. Integer Random.Range excludes its max, so with four
 * children and RemoveLastChild set, child 0, 1 or 2 is picked.
 */
using UnityEngine;

public class EnableRandomChild : MonoBehaviour
{
    public bool RemoveLastChild = true;
    void Start()
    {
        transform.GetChild(Random.Range(0, transform.childCount+(RemoveLastChild? -1 : 0))).gameObject.SetActive(true);
    }

}
