/*
 * Sets the onlyOnce flag on the sibling bullet components at Start, and DoEffect later hands them
 * the object and hit spawns to add. Either sibling may be absent, and it is then skipped in both
 * places.
 */
using Landfall.Network;
using UnityEngine;

public class Blessing_AddObjectToBulletOnce : MonoBehaviour
{
    public GameObject addToBullet;
    public ProjectileHitSpawn[] objectsToAdd;

    Blessing_AddObjectToBullet toBullet;
    Blessing_AddObjectToBulletHit toBulletHit;

    void Start()
    {
        toBullet = GetComponent<Blessing_AddObjectToBullet>();
        if (toBullet)
        {
            toBullet.onlyOnce = true;
        }
        toBulletHit = GetComponent<Blessing_AddObjectToBulletHit>();
        if (toBulletHit)
        {
            toBulletHit.onlyOnce = true;
        }
    }

    public void DoEffect()
    {
        if (toBullet)
        {
            toBullet.objectToAdd = addToBullet;
        }
        if (toBulletHit)
        {
            toBulletHit.objectsToAdd = objectsToAdd;
        }
    }
}
