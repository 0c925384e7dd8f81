/*
 * Rotates each direct child part of the way toward upright, keeping its heading. The target faces
 * along the child's right axis crossed with world up, and amount sets the lerp fraction: 0 changes
 * nothing, and 1 snaps upright.
 */
using UnityEngine;

public class AllChildrenLerpUpRotation : MonoBehaviour
{
    public float amount;

    private void DoIt()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            
            Quaternion rot = Quaternion.LookRotation(Vector3.Cross(transform.GetChild(i).transform.right, Vector3.up), Vector3.up);

            transform.GetChild(i).rotation = Quaternion.Lerp(transform.GetChild(i).transform.rotation, rot, amount);
        }
    }
}
