/*
 * Holds this object's starting scale relative to an ancestor, ignoring the scale of the parents in
 * between.
 */
using UnityEngine;

public class KeepLossyScale : MonoBehaviour
{
    Vector3 startScale;

    private void Start()
    {
        startScale = transform.localScale;
    }

    private void LateUpdate()
    {
        Transform parent = transform.parent;
        Transform target = transform;
        // Climbs parentsToIgnore + 1 levels, stopping at the root, so the default 2 reaches the
        // great-grandparent.
        for (int i = 0; i < parentsToIgnore + 1; i++)
        {

            if (target.parent)
            {
                target = target.parent;
            }
        }
        // SetParent keeps world transform by default, so setting scale under the ancestor and then
        // reparenting makes Unity compute the matching local scale.
        transform.SetParent(target);
        transform.localScale = startScale;
        transform.SetParent(parent);
    }

    public int parentsToIgnore=2;

}
