/*
 * At startup, adds a ProjectileSyncWatcher to the parent object if it lacks one, so at most one is
 * added.
 */
using Landfall.Network;
using UnityEngine;

public class AddProjectileSyncerToParent : MonoBehaviour
{
    private void Awake()
    {
        if (!transform.parent.GetComponent<ProjectileSyncWatcher>())
        {
            transform.parent.gameObject.AddComponent<ProjectileSyncWatcher>();
        }
    }
}
