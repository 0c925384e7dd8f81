/*
 * Detaches from its parent at start but remembers that parent, and destroys itself once the parent
 * is gone when destroyIfParentDies is set.
 */
using UnityEngine;

public class Unparent : MonoBehaviour
{
    public bool destroyIfParentDies = true;

    private Transform target;

    private void Start()
    {
        target = base.transform.parent;
        base.transform.SetParent(null);
    }

    private void Update()
    {
        if (destroyIfParentDies && !target)
        {
            Object.Destroy(base.gameObject);
        }
    }
}
