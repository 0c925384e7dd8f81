/*
 * Attaches objectToAdd to each bullet the player's guns fire: a copy rides along as a child of the
 * projectile, scaled by its ObjectStacking with the stacking factor and the bullet's damage. While
 * enabled it follows the player's SpawnProjectileFromGunAction; other blessings (Blessing_Beat) call
 * Shoot directly. leftRightAllowed keeps it to the gun in that hand, as PlayerShootAction does, and
 * with onlyOnce the object is used up by the first bullet.
 */
using UnityEngine;

public class Blessing_AddObjectToBullet : MonoBehaviour
{
    public GameObject objectToAdd;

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
            m_Player.SpawnProjectileFromGunAction += Shoot;
        }
    }

    private void OnDisable()
    {
        if (m_Player)
        {
            m_Player.SpawnProjectileFromGunAction -= Shoot;
        }
    }

    public void Shoot(ProjectileHit bullet, GameObject gun)
    {
        Shoot(bullet, gun, 1f);
    }

    public void Shoot(ProjectileHit bullet, GameObject gun, float stacking)
    {
        if (!objectToAdd || !Allowed(m_WeaponHandler, leftRightAllowed, gun))
        {
            return;
        }
        GameObject added = Instantiate(objectToAdd, bullet.transform.position, bullet.transform.rotation, bullet.transform);
        ObjectStacking objectStacking = added.GetComponent<ObjectStacking>();
        if (objectStacking)
        {
            objectStacking.DoStackScaling(stacking, bullet.damage);
        }
        if (onlyOnce)
        {
            objectToAdd = null;
        }
    }

    /// <summary>Whether a bullet of this gun counts for a blessing kept to one hand.</summary>
    internal static bool Allowed(WeaponHandler weaponHandler, LeftRight leftRightAllowed, GameObject gun)
    {
        if (!gun || !weaponHandler)
        {
            return true;
        }
        if (leftRightAllowed == LeftRight.Right && weaponHandler.rightWeapon && gun != weaponHandler.rightWeapon.gameObject)
        {
            return false;
        }
        return leftRightAllowed != LeftRight.Left || !weaponHandler.leftWeapon || gun == weaponHandler.leftWeapon.gameObject;
    }
}
