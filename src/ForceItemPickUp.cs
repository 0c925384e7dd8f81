/*
 * Spawns a copy of weapon1 at start and hands its Pickup to this object's InteractionHandler so
 * the item starts held.
 */
using UnityEngine;

public class ForceItemPickUp : MonoBehaviour
{
    public GameObject weapon1;
    public GameObject weapon2;
    public GameObject weapon3;

    void Start()
    {
        var ip = GetComponent<InteractionHandler>();
        var script = Instantiate(weapon1).GetComponent<Pickup>();

        ip.PickUp(script);
    }    
}
