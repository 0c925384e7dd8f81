/*
 * Reparents this object under target in Awake; a null target moves it to the scene root.
 */
using UnityEngine;

public class SetParent : MonoBehaviour
{
    public Transform target;

    private void Awake()
    {
        base.transform.parent = target;
    }
}
