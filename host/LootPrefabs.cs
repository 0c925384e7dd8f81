// The loot prefabs the "Loot Database" lists (indices from 0, as the inventory expects) and the
// projectiles they spawn: plain shapes with the components the code looks up, no art.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static class LootPrefabs
    {
        public const int RifleAmmo = 0;
        public const int Rifle = 1;

        /// <summary>The loot table in index order.</summary>
        public static List<GameObject> Build() => AssetScope.Of(() =>
        {
            var loot = new List<GameObject>();
            GameObject ammo = Ammo("Rifle Ammo", RifleAmmo, 30);
            loot.Add(ammo);
            loot.Add(Gun("Rifle", Rifle, ammo, Bullet("Rifle Bullet", 25f, 300f)));
            return loot;
        });

        /// <summary>A world pickup: a body, a box to look at and the Pickup.</summary>
        private static Pickup Item(string name, int index, int quantity, Pickup.WeaponType type, Vector3 size)
        {
            var go = new GameObject(name);
            var rig = go.AddComponent<Rigidbody>();
            rig.mass = 2f;
            go.AddComponent<BoxCollider>().size = size;
            var pickup = go.AddComponent<Pickup>();
            pickup.itemName = name;
            pickup.m_itemIndex = index;
            pickup.m_quanitity = quantity;
            pickup.weaponType = type;
            return pickup;
        }

        private static GameObject Ammo(string name, int index, int quantity)
        {
            Pickup pickup = Item(name, index, quantity, Pickup.WeaponType.Ammo, new Vector3(0.2f, 0.1f, 0.1f));
            pickup.canExistInInventory = true;
            return pickup.gameObject;
        }

        /// <summary>A gun: held by the hand points, fires the projectile from its shoot position,
        /// reloads from the ammo item.</summary>
        private static GameObject Gun(string name, int index, GameObject ammo, GameObject projectile)
        {
            Pickup pickup = Item(name, index, 1, Pickup.WeaponType.Weapon, new Vector3(0.08f, 0.15f, 0.8f));
            pickup.equipSlots = Pickup.EquipSlots.WeaponSlot01 | Pickup.EquipSlots.WeaponSlot02 | Pickup.EquipSlots.WeaponSlot03;
            pickup.prefredSlot = Pickup.EquipSlots.WeaponSlot02;
            pickup.stackable = false;
            GameObject go = pickup.gameObject;
            go.AddComponent<DragHandler>();
            var pid = go.AddComponent<PID>();
            pid.maxForce = 500f;
            pid.proportionalGain = 100f;
            pid.differentialGain = 5f;
            pid.maxTorque = 200f;
            pid.proportionalGainTorque = 50f;
            pid.differentialGainTorque = 2f;
            var holdable = go.AddComponent<HoldableObject>();
            holdable.holdingPosition = new Vector3(0.25f, 0f, 0.5f);
            holdable.holdingRotation = Vector3.forward;
            holdable.holdingUpRotation = Vector3.up;
            holdable.swingAngles = new Vector2(10f, 10f);
            holdable.twistAngles = new Vector2(-10f, 10f);
            go.AddComponent<GunSFX>();
            var recoil = go.AddComponent<Recoil>();
            recoil.recoil = new Vector2(0f, 1f);
            recoil.recoilCurve = AssetScope.Curve(0f, 0f, 0.1f, 1f);
            recoil.gunForce = new Vector3(0f, 0f, -1f);
            var gun = go.AddComponent<Gun>();
            gun.bulletsInMag = 30;
            gun.rateOfFire = 0.1f;
            gun.reloadTime = 1f;
            gun.projectile = projectile;
            gun.m_ammoType = ammo;
            go.AddComponent<Weapon>();
            AssetScope.Child(go.transform, "ShootPosition", new Vector3(0f, 0.05f, 0.45f)).AddComponent<ShootPosition>();
            AssetScope.Child(go.transform, "RightHandPos", new Vector3(0f, -0.05f, -0.1f)).AddComponent<RightHandPos>();
            AssetScope.Child(go.transform, "LeftHandPos", new Vector3(0f, -0.05f, 0.2f)).AddComponent<LeftHandPos>();
            GameObject view = AssetScope.Child(go.transform, "EquipableCamera", new Vector3(0f, 0f, -1f));
            view.AddComponent<Camera>().enabled = false;
            view.AddComponent<EquipableCamera>();
            return go;
        }

        /// <summary>A bullet: moves along its forward and rays from its last position for a hit.</summary>
        private static GameObject Bullet(string name, float damage, float speed)
        {
            var go = new GameObject(name);
            var hit = go.AddComponent<ProjectileHit>();
            hit.damage = damage;
            hit.force = 100f;
            hit.damageDropOffCurve = AssetScope.Curve(0f, 1f, 300f, 0.5f);
            hit.objectsToSpawnOnHit = new ProjectileHitSpawn[0];
            go.AddComponent<MoveTransform>().startForce = new Vector3(0f, 0f, speed);
            go.AddComponent<RaycastTrail>();
            go.AddComponent<RandomizeRotation>();
            go.AddComponent<RemoveAfterSeconds>().seconds = 5f;
            return go;
        }
    }
}
