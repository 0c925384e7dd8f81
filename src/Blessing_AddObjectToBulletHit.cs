/*
 * Gives each bullet the player's guns fire extra objects to spawn where it hits: objectsToAdd are
 * appended to the projectile's own objectsToSpawnOnHit. It follows the player's
 * SpawnProjectileFromGunAction while enabled; leftRightAllowed keeps it to the gun in that hand, as
 * PlayerShootAction does, and with onlyOnce the objects are used up by the first bullet.
 */
using System.Collections.Generic;
using UnityEngine;

public class Blessing_AddObjectToBulletHit : MonoBehaviour
{
    public ProjectileHitSpawn[] objectsToAdd;

    public bool onlyOnce;

    public LeftRight leftRightAllowed;

    private Player m_Player;

    private WeaponHandler m_WeaponHandler;

    private void OnEnable()
    {
        m_Player = GetComponentInParent<Player>();
        m_WeaponHandler = GetComponentInParent<WeaponHandler>();
        if (m_Player)
        {
            m_Player.SpawnProjectileFromGunAction += AddToBullet;
        }
    }

    private void OnDisable()
    {
        if (m_Player)
        {
            m_Player.SpawnProjectileFromGunAction -= AddToBullet;
        }
    }

    private void AddToBullet(ProjectileHit bullet, GameObject gun)
    {
        if (objectsToAdd == null || objectsToAdd.Length == 0 || !Blessing_AddObjectToBullet.Allowed(m_WeaponHandler, leftRightAllowed, gun))
        {
            return;
        }
        List<ProjectileHitSpawn> spawns = new List<ProjectileHitSpawn>();
        if (bullet.objectsToSpawnOnHit != null)
        {
            spawns.AddRange(bullet.objectsToSpawnOnHit);
        }
        spawns.AddRange(objectsToAdd);
        bullet.objectsToSpawnOnHit = spawns.ToArray();
        if (onlyOnce)
        {
            objectsToAdd = null;
        }
    }
}
