/*
 * go clears the shared physics material on colliders of this object and its active children.
 */
using UnityEngine;

public class RemovePhysicsMaterials : MonoBehaviour
{
    public void go()
    {
        foreach (var item in GetComponentsInChildren<Collider>())
        {
            item.sharedMaterial = null;
        }
    }
}
