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
        public const int Bandage = 2;
        public const int Grenade = 3;
        public const int Knife = 4;
        public const int Soul = 5;
        public const int Bomb = 6;
        // After the blessing items (7 to 22: GameResources appends AfterBlessings() to them).
        public const int Sight = 23;
        public const int NailGun = 24;
        public const int Nails = 25;

        /// <summary>The loot table in index order.</summary>
        public static List<GameObject> Build() => AssetScope.Of(() =>
        {
            var loot = new List<GameObject>();
            GameObject ammo = Ammo("Rifle Ammo", RifleAmmo, 30);
            loot.Add(ammo);
            loot.Add(Gun("Rifle", Rifle, ammo, Bullet("Rifle Bullet", 25f, 300f)));
            loot.Add(Healing("Bandage", Bandage, 30f, 2f));
            loot.Add(Throwable("Grenade", Grenade, GrenadeExplosion()));
            loot.Add(Melee("Knife", Knife, HitEffect()));
            loot.Add(Carried("Soul", Soul, Pickup.WeaponType.OtherConsumable));
            loot.Add(Carried("Bomb", Bomb, Pickup.WeaponType.OtherConsumable));
            return loot;
        });

        /// <summary>The loot items that follow the blessing items, from Sight on: the rifle's sight, and the
        /// nail gun with its nails.</summary>
        public static List<GameObject> AfterBlessings() => AssetScope.Of(() =>
        {
            GameObject nails = Ammo("Nails", Nails, 20);
            GameObject nailGun = Gun("Nail Gun", NailGun, nails, Nail());
            var gun = nailGun.GetComponent<Gun>();
            gun.networkSyncProjectile = true;
            gun.hasBurst = false;
            gun.hasFullAuto = false;
            gun.burst = 0;
            gun.bulletsInMag = 10;
            gun.rateOfFire = 0.3f;
            return new List<GameObject> { SightItem(), nailGun, nails };
        });

        /// <summary>A red-dot sight for a gun's scope slot: carried in the backpack until attached; aiming
        /// through it looks from its eye point (ScopeADS) with its narrower field of view (RedDot).</summary>
        private static GameObject SightItem()
        {
            Pickup pickup = Item("Sight", Sight, 1, Pickup.WeaponType.WeaponAttatchment, new Vector3(0.05f, 0.05f, 0.1f));
            pickup.canExistInInventory = true;
            pickup.attatchSlot = Pickup.AttatchSlot.Scope;
            GameObject go = pickup.gameObject;
            go.AddComponent<WeaponAttatchment>().m_attatchSlot = TABGWeapon.AttatchSlot.RedDotScope;
            go.AddComponent<RedDot>().FOV = 40f;
            AssetScope.Child(go.transform, "SightADS", new Vector3(0f, 0.04f, -0.15f)).AddComponent<ScopeADS>();
            return go;
        }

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
            // Held low near the middle, so that the shot, parallel to the view, meets a player ahead.
            GameObject go = HeldWeapon(name, index, new Vector3(0.08f, 0.15f, 0.8f), Pickup.EquipSlots.WeaponSlot02, new Vector3(0.1f, -0.15f, 0.6f));
            Fields.Sounds(go.AddComponent<GunSFX>(), "Gun");
            var recoil = go.AddComponent<Recoil>();
            recoil.recoil = new Vector2(0f, 1f);
            recoil.recoilCurve = AssetScope.Curve(0f, 0f, 0.05f, 1f, 0.1f, 0f);
            recoil.gunForce = new Vector3(0f, 0f, -1f);
            var gun = go.AddComponent<Gun>();
            gun.bulletsInMag = 30;
            gun.rateOfFire = 0.1f;
            gun.burst = 3;
            gun.rateOfBurst = 0.05f;
            gun.reloadTime = 1f;
            gun.projectile = projectile;
            gun.m_ammoType = ammo;
            go.AddComponent<Weapon>();
            AssetScope.Child(go.transform, "ShootPosition", new Vector3(0f, 0.05f, 0.45f)).AddComponent<ShootPosition>();
            // The iron sight's eye point that aiming looks from (WeaponHandler's gunADS, kicked back by each
            // shot), and the mount of the scope slot that a sight attaches to.
            var ads = AssetScope.Child(go.transform, "ADS", new Vector3(0f, 0.1f, -0.3f)).AddComponent<ADS>();
            ads.recoilMovement = new Vector3(0f, 0f, -20f);
            ads.curve = AssetScope.Curve(0f, 0f, 0.05f, 1f, 0.2f, 0f);
            Transform mount = AssetScope.Child(go.transform, "ScopeMount", new Vector3(0f, 0.06f, 0f)).transform;
            gun.attatchments = new[] { new WeaponAttatchmentData(TABGWeapon.AttatchSlot.RedDotScope, new[] { mount }) };
            Hands(go);
            return go;
        }

        /// <summary>An item that is only carried in the backpack (the match's soul and bomb drops).</summary>
        private static GameObject Carried(string name, int index, Pickup.WeaponType type)
        {
            Pickup pickup = Item(name, index, 1, type, new Vector3(0.2f, 0.2f, 0.2f));
            pickup.canExistInInventory = true;
            return pickup.gameObject;
        }

        /// <summary>A healing item: used from the inventory, heals its amount after its time.</summary>
        private static GameObject Healing(string name, int index, float amount, float time)
        {
            Pickup pickup = Item(name, index, 1, Pickup.WeaponType.Health, new Vector3(0.15f, 0.1f, 0.15f));
            pickup.canExistInInventory = true;
            var healing = pickup.gameObject.AddComponent<HealingItem>();
            healing.healingAmount = amount;
            healing.healingTime = time;
            return pickup.gameObject;
        }

        /// <summary>A grenade: goes into the throw slot; once thrown, its count starts and at the
        /// end it spawns its explosion and removes itself.</summary>
        private static GameObject Throwable(string name, int index, GameObject explosion)
        {
            Pickup pickup = Item(name, index, 1, Pickup.WeaponType.Grenade, new Vector3(0.1f, 0.1f, 0.1f));
            pickup.canExistInInventory = true;
            pickup.equipSlots = Pickup.EquipSlots.ThrowableSlot;
            pickup.prefredSlot = Pickup.EquipSlots.ThrowableSlot;
            GameObject go = pickup.gameObject;
            go.AddComponent<Grenade>();
            var spawn = go.AddComponent<SpawnObject>();
            spawn.objectToSpawn = explosion;
            spawn.destroyThisObject = true;
            var count = go.AddComponent<CountEvent>();
            count.secondsToCount = 2f;
            count.countEvent.AddListener(spawn.Spawn);
            count.enabled = false;
            return go;
        }

        /// <summary>The blast a grenade leaves: explodes on its first frame, then goes away.</summary>
        private static GameObject GrenadeExplosion()
        {
            var go = new GameObject("Grenade Explosion");
            var explosion = go.AddComponent<Explosion>();
            explosion.auto = true;
            explosion.radius = 6f;
            explosion.damage = 100f;
            explosion.force = 200f;
            go.AddComponent<RemoveAfterSeconds>().seconds = 2f;
            return go;
        }

        /// <summary>A melee weapon: held like a gun, swings forward on attack and hurts what the
        /// blade hits while it swings.</summary>
        private static GameObject Melee(string name, int index, GameObject hitEffect)
        {
            // Held near the middle and swung hard against the holding force, so that the blade meets a
            // player about a metre ahead at its hit speed.
            GameObject go = HeldWeapon(name, index, new Vector3(0.05f, 0.05f, 0.5f), Pickup.EquipSlots.WeaponSlot03, new Vector3(0.1f, 0f, 0.4f));
            Fields.Sounds(go.AddComponent<MeleeSFX>(), "Melee");
            var melee = go.AddComponent<MeleeWeapon>();
            melee.animationCurve = AssetScope.Curve(0f, 0f, 0.2f, 1f, 1f, 0f);
            melee.force = 200f;
            melee.damageOnHit = 40f;
            melee.forceOnHit = 1000f;
            melee.cd = 0.6f;
            melee.swingTime = 0.4f;
            melee.playerHitEffect = hitEffect;
            go.AddComponent<Weapon>();
            Hands(go);
            return go;
        }

        /// <summary>The blank effect a melee hit on a player leaves for a moment.</summary>
        public static GameObject HitEffect() => AssetScope.Of(() =>
        {
            var go = new GameObject("Hit Effect");
            go.AddComponent<RemoveAfterSeconds>().seconds = 1f;
            return go;
        });

        /// <summary>A weapon's pickup: fits any weapon slot, goes to the preferred one, does not stack,
        /// and is held at the holding position.</summary>
        private static GameObject HeldWeapon(string name, int index, Vector3 size, Pickup.EquipSlots preferred, Vector3 holdingPosition)
        {
            Pickup pickup = Item(name, index, 1, Pickup.WeaponType.Weapon, size);
            pickup.equipSlots = Pickup.EquipSlots.WeaponSlot01 | Pickup.EquipSlots.WeaponSlot02 | Pickup.EquipSlots.WeaponSlot03;
            pickup.prefredSlot = preferred;
            pickup.stackable = false;
            Holdable(pickup.gameObject, holdingPosition);
            return pickup.gameObject;
        }

        /// <summary>What holding a weapon needs: a body steered by PID to the holding point.</summary>
        private static void Holdable(GameObject go, Vector3 holdingPosition)
        {
            go.AddComponent<DragHandler>();
            var pid = go.AddComponent<PID>();
            pid.maxForce = 500f;
            pid.proportionalGain = 100f;
            pid.differentialGain = 5f;
            pid.maxTorque = 200f;
            pid.proportionalGainTorque = 50f;
            pid.differentialGainTorque = 2f;
            var holdable = go.AddComponent<HoldableObject>();
            holdable.holdingPosition = holdingPosition;
            holdable.holdingRotation = Vector3.forward;
            holdable.holdingUpRotation = Vector3.up;
            holdable.swingAngles = new Vector2(10f, 10f);
            holdable.twistAngles = new Vector2(-10f, 10f);
        }

        /// <summary>The hand points and the camera that draws the weapon's slot picture.</summary>
        private static void Hands(GameObject go)
        {
            AssetScope.Child(go.transform, "RightHandPos", new Vector3(0f, -0.05f, -0.1f)).AddComponent<RightHandPos>();
            AssetScope.Child(go.transform, "LeftHandPos", new Vector3(0f, -0.05f, 0.2f)).AddComponent<LeftHandPos>();
            GameObject view = AssetScope.Child(go.transform, "EquipableCamera", new Vector3(0f, 0f, -1f));
            view.AddComponent<Camera>().enabled = false;
            view.AddComponent<EquipableCamera>();
        }

        /// <summary>A nail: flies along its forward and sticks in what it hits; its watcher syncs it, so that
        /// another player's copy sticks where the server says.</summary>
        private static GameObject Nail()
        {
            var go = new GameObject("Nail");
            var hit = go.AddComponent<ProjectileHit>();
            hit.damage = 20f;
            hit.force = 20f;
            hit.damageDropOffCurve = AssetScope.Curve(0f, 1f, 100f, 1f);
            hit.objectsToSpawnOnHit = new ProjectileHitSpawn[0];
            go.AddComponent<MoveTransform>().startForce = new Vector3(0f, 0f, 60f);
            go.AddComponent<RaycastTrail>();
            go.AddComponent<ProjectileHitSticky>();
            go.AddComponent<Landfall.Network.ProjectileSyncWatcher>();
            go.AddComponent<RemoveAfterSeconds>().seconds = 60f;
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
            // The spread turns the bullet before it takes its velocity along its forward.
            go.AddComponent<RandomizeRotation>();
            go.AddComponent<MoveTransform>().startForce = new Vector3(0f, 0f, speed);
            go.AddComponent<RaycastTrail>();
            go.AddComponent<RemoveAfterSeconds>().seconds = 5f;
            return go;
        }
    }
}
