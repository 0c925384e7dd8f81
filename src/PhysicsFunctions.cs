/*
 * Static physics helpers. One tests line of sight against the terrain and map layers. The others
 * collect the components found in a box-shaped overlap, or test whether a given player is inside
 * that box.
 */
using System.Collections.Generic;
using UnityEngine;

public class PhysicsFunctions
{
    public static bool CanSee(Vector3 from, Vector3 to)
    {
        var raycastHit = new RaycastHit();
        // Only the Terrain and Map layers can block the ray, and the ray stops at the target's
        // distance.
        Physics.Raycast(new Ray(from, to - from), out raycastHit, Vector3.Distance(from, to), LayerMask.GetMask("Terrain", "Map"));
        // Returns true when nothing was hit, because an unset hit has no transform.
        return !raycastHit.transform;
    }

    public static List<T> GetObjectsInBox<T>(BoxCollider box) where T : UnityEngine.Object
    {
        List<T> list = new List<T>();

        // The box size comes from the transform's world scale rather than the collider's size or
        // centre, and the query uses identity rotation.
        var Colliders = Physics.OverlapBox(box.transform.position, box.transform.lossyScale * 0.5f);

        for (int i = 0; i < Colliders.Length; i++)
        {
            var collider = Colliders[i];
            // Looking upward from the collider lets child colliders count for their owner. The
            // Contains check keeps an object with several colliders from being listed twice.
            T comp = collider.GetComponentInParent<T>();
            if (comp)
            {
                if (!list.Contains(comp))
                {
                    list.Add(comp);
                }
            }
        }

        return list;
    }

    public static List<Player> GetPlayersInBox(BoxCollider box)
    {
        return GetObjectsInBox<Player>(box);
    }

    public static bool PlayerIsInBox(Player player, BoxCollider box)
    {
        //Array of colliders inside the box collider
        Collider[] colliders;
        // Uses lossyScale here, so scaling on parent objects enlarges this box as in GetObjectsInBox.
        colliders = Physics.OverlapBox(box.transform.position, box.transform.lossyScale * 0.5f);

        foreach (Collider hit in colliders)
        {
            Player hitPlayer = hit.GetComponentInParent<Player>();
            if (hitPlayer && hitPlayer == player)
            {
                return true;
            }
        }

        return false;
    }
}
