/*
 * Hooks every projectile the parent Gun spawns, and each player hit from such a projectile adds
 * one bullet back to the current magazine.
 */
using UnityEngine;

public class Attatchment_Recycler : MonoBehaviour
{
  Gun gun;
  void Start()
  {
    gun = GetComponentInParent<Gun>();
    if (gun) {
      gun.SpawnProjectileAction += SpawnProjectile;
    }
  }

  /// <summary>
  /// Unsubscribes so the Gun stops calling into this destroyed component.
  /// </summary>
  void OnDestroy()
  {
    if (gun) {
      gun.SpawnProjectileAction -= SpawnProjectile;
    }
  }

  void SpawnProjectile(GameObject projectile) {
    ProjectileHit hit = projectile.GetComponentInChildren<ProjectileHit>();
    if (hit != null) {
      hit.HitPlayerAction += Hit;
    }
  }

  void Hit(GameObject player) {
    gun.AddBulletToCurrentMag();
  }

  // Update is called once per frame
  void Update()
  {
      
  }
}
