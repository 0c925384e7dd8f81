/*
 * On each physics step, only for the local player and while Player.IsInterface() is true, gathers
 * the interactable pickups near the player and hands them to the inventory UI.
 */
using System.Collections.Generic;
using UnityEngine;

public class GroundPickup : MonoBehaviour
{
    public LayerMask layerMask;
    private Player m_player;
    private float m_radius = 2f;

    private void Start()
    {
        m_player = GetComponentInParent<Player>();
    }

    private void FixedUpdate()
    {
        if (!(m_player != Player.localPlayer))
        {
            if (Player.IsInterface())
            {
                List<Pickup> list = new List<Pickup>();
                // The 2-unit sphere is centred one unit below this transform, and only colliders
                // on layerMask count.
                Collider[] array = Physics.OverlapSphere(base.transform.position - Vector3.up * 1f, m_radius, layerMask);
                foreach (Collider collider in array)
                {
                    Pickup componentInParent = collider.GetComponentInParent<Pickup>();
                    // A pickup with several colliders is found once per collider, so the Contains
                    // check keeps each pickup in the list once.
                    if ((bool)componentInParent && componentInParent.canInteract && !list.Contains(componentInParent))
                    {
                        list.Add(componentInParent);
                    }
                }
                InventoryUI.RepaintNearby(list);
            }
        }
    }
}
