// The curses and blessings the "CurseDatabase" numbers (in the README's order), the blessing items of
// the loot table that hold them, and the altar of the Battle Royale scene (a block to walk up to and
// use), with blank art. Each curse or blessing is a prefab with its
// Curse (a blessing that is not one rides on a Blessing_Object) and the parts and serialized fields
// its code reads; the blessings that sync their effect (dash, flicker, weapon charge-up) get their
// ProjectileSyncWatcher from an AddProjectileSyncerToParent child.
using System.Collections.Generic;
using Landfall.Network;
using UnityEngine;

namespace Host
{
    public static class CursePrefabs
    {
        /// <summary>The curses, numbered from 0 in this order.</summary>
        public static List<Curse> Curses() => AssetScope.Of(() => new List<Curse>
        {
            Curse<Curse_EnterEscMenu>("Escape menu"),
            Curse<Curse_FloorIsLava>("Floor is lava"),
            Curse<Curse_FreezeFrames>("Freeze frames"),
            Curse<Curse_LookRight>("Look right"),
            Curse<Curse_LowFrameRate>("Low frame rate"),
            Curse<Curse_NoJump>("No jump"),
            Curse<Curse_RandomShooting>("Random shooting"),
            Curse<Curse_RubberBanding>("Rubber banding"),
            VaryingSensitivity(),
        });

        /// <summary>The blessings, numbered from 0 in this order.</summary>
        public static List<Curse> Blessings() => AssetScope.Of(() => new List<Curse>
        {
            ObjectToBullet(),
            ObjectToBulletHit(),
            ObjectToBulletOnce(),
            Beat(),
            Speed(),
            Dash(),
            Flicker(),
            Fortification(),
            HealOnReload(),
            Knowledge(),
            MadMechanic(),
            Curse<Blessing_Object>("Blessing"),
            Stacking(),
            TemporaryStats(),
            CatchPhrase(),
            WeaponChargeUp(),
        });

        /// <summary>One loot item per blessing: a pickup for the blessing slots with the BlessingPickup
        /// holding it, numbered on from firstIndex.</summary>
        public static List<GameObject> BlessingLoot(List<Curse> blessings, int firstIndex) => AssetScope.Of(() =>
        {
            var loot = new List<GameObject>();
            for (int i = 0; i < blessings.Count; i++)
            {
                var go = new GameObject("Blessing of " + blessings[i].curseName);
                go.AddComponent<Rigidbody>().mass = 1f;
                go.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.2f);
                var pickup = go.AddComponent<Pickup>();
                pickup.itemName = go.name;
                pickup.m_itemIndex = firstIndex + i;
                pickup.m_quanitity = 1;
                pickup.weaponType = Pickup.WeaponType.Blessing;
                pickup.equipSlots = Pickup.EquipSlots.BlessingSlot01 | Pickup.EquipSlots.BlessingSlot02 | Pickup.EquipSlots.BlessingSlot03;
                pickup.prefredSlot = Pickup.EquipSlots.BlessingSlot01;
                pickup.canExistInInventory = true;
                go.AddComponent<BlessingPickup>().currentBlessing = blessings[i];
                loot.Add(go);
            }
            return loot;
        });

        /// <summary>The altar, 5 m ahead of the spawn and 3 m to its right: a block to walk up to and use (F).</summary>
        public static void BuildAltar()
        {
            var altar = new GameObject("Altar");
            altar.transform.position = new Vector3(3f, 1f, 5f);
            altar.AddComponent<BoxCollider>().size = new Vector3(1f, 2f, 1f);
            altar.AddComponent<Altar>();
        }

        private static T Curse<T>(string curseName, float cooldown = 1f) where T : Curse
        {
            var go = new GameObject(typeof(T).Name);
            T curse = go.AddComponent<T>();
            curse.curseName = curseName;
            curse.cooldown = cooldown;
            curse.statDescriptions = new CurseStatDescription[0];
            curse.identityColor = Color.white;
            curse.identitySprite = new Sprite { name = curseName };
            return curse;
        }

        /// <summary>A blessing that is its component on a Blessing_Object.</summary>
        private static T Blessing<T>(string curseName, float cooldown = 1f) where T : Component
        {
            Curse blessing = Curse<Blessing_Object>(curseName, cooldown);
            blessing.name = typeof(T).Name;
            return blessing.gameObject.AddComponent<T>();
        }

        private static Curse VaryingSensitivity()
        {
            var curse = Curse<Curse_VaryingSensitivity>("Varying sensitivity");
            curse.animationCurve = AssetScope.Curve(0f, 0f, 0.25f, 0.5f, 0.75f, -0.4f, 1f, 0f);
            return curse;
        }

        /// <summary>A blank object that rides along on a bullet or is left where it hits.</summary>
        private static GameObject Effect(string name)
        {
            var go = new GameObject(name);
            go.AddComponent<ObjectStacking>();
            go.AddComponent<RemoveAfterSeconds>().seconds = 2f;
            return go;
        }

        private static Curse ObjectToBullet()
        {
            var blessing = Blessing<Blessing_AddObjectToBullet>("Spark bullets");
            blessing.objectToAdd = Effect("Spark");
            return blessing.GetComponent<Curse>();
        }

        private static Curse ObjectToBulletHit()
        {
            var blessing = Blessing<Blessing_AddObjectToBulletHit>("Sparking hits");
            blessing.objectsToAdd = new[] { new ProjectileHitSpawn { effectObject = Effect("Hit Spark"), any = true } };
            return blessing.GetComponent<Curse>();
        }

        /// <summary>Each shot arms the next bullet with one spark (the once-object's DoEffect on the
        /// player's shot).</summary>
        private static Curse ObjectToBulletOnce()
        {
            var once = Blessing<Blessing_AddObjectToBulletOnce>("Spark every other bullet");
            once.addToBullet = Effect("Spark");
            once.objectsToAdd = new ProjectileHitSpawn[0];
            once.gameObject.AddComponent<Blessing_AddObjectToBullet>();
            ShootAction(once.gameObject).shootEvent.AddListener(once.DoEffect);
            return once.GetComponent<Curse>();
        }

        private static PlayerShootAction ShootAction(GameObject go) => go.AddComponent<PlayerShootAction>();

        /// <summary>The beat: aimed shots on the beat carry the good bullet, off it the bad one; its
        /// sounds (one blank clip each) and the beat's marker, whose parent shows while aiming.</summary>
        private static Curse Beat()
        {
            var beat = Blessing<Blessing_Beat>("Beat");
            GameObject go = beat.gameObject;
            go.AddComponent<Blessing_Stacking>().key = "Beat";
            go.AddComponent<Blessing_AddObjectToBullet>();
            beat.oneShotBass = go.AddComponent<AudioSource>();
            beat.oneShotDrums = go.AddComponent<AudioSource>();
            beat.oneShotFire = go.AddComponent<AudioSource>();
            var clip = new[] { new AudioClip { name = "Beat" } };
            beat.bass = clip;
            beat.drums = clip;
            beat.misses = clip;
            beat.hitsGood = clip;
            beat.hitsPerf = clip;
            beat.goodBullet = Effect("Good Beat");
            beat.badBullet = Effect("Bad Beat");
            GameObject marker = AssetScope.Child(go.transform, "BeatMarker");
            marker.SetActive(false);
            beat.anim1 = AssetScope.Child(marker.transform, "Beat1").AddComponent<Animator>();
            beat.anim2 = AssetScope.Child(marker.transform, "Beat2").AddComponent<Animator>();
            return beat.GetComponent<Curse>();
        }

        private static Curse Speed()
        {
            var speed = Curse<Blessing_CharacterStats>("Speed");
            speed.statMods = new CharacterStatMods { speedMultiplier = 1.3f };
            return speed;
        }

        /// <summary>The watcher that a syncing blessing's child adds to it when it wakes.</summary>
        private static void Syncer(GameObject blessing)
        {
            AssetScope.Child(blessing.transform, "Syncer").AddComponent<AddProjectileSyncerToParent>();
        }

        /// <summary>The dash (a tap of sprint): a push along the movement (or the view) for 0.3 s,
        /// with its shake, sound and particles; the others see it through the watcher.</summary>
        private static Curse Dash()
        {
            var dash = Blessing<Blessing_Dash>("Dash", 3f);
            dash.curve = AssetScope.Curve(0f, 1f, 0.3f, 0f);
            dash.dashForce = 100f;
            dash.drag = 0.95f;
            dash.gameObject.AddComponent<AddScreenShake>().shake = new Vector3(0f, 0f, 5f);
            AssetScope.Child(dash.transform, "DashSound").AddComponent<OneShotSFX>();
            AssetScope.Child(dash.transform, "DashParticles").AddComponent<ParticleSystem>();
            Syncer(dash.gameObject);
            return dash.GetComponent<Curse>();
        }

        /// <summary>The flicker (a tap of sprint): the player is moved 5 m along its movement.</summary>
        private static Curse Flicker()
        {
            var flicker = Blessing<Blessing_Flicker>("Flicker", 3f);
            flicker.flickerDistance = 5f;
            Syncer(flicker.gameObject);
            return flicker.GetComponent<Curse>();
        }

        /// <summary>The shield that grows in front of a player standing still: its holder, the
        /// shield that pops in and the rim that fills while it charges.</summary>
        private static Curse Fortification()
        {
            var fort = Blessing<Blessing_Fortification>("Fortification", 10f);
            fort.chargeTime = 1f;
            GameObject holder = AssetScope.Child(fort.transform, "ShieldHolder", new Vector3(0f, 1.2f, 1f));
            GameObject shield = AssetScope.Child(holder.transform, "Shield");
            shield.AddComponent<CurveAnimation>();
            shield.AddComponent<BoxCollider>().size = new Vector3(1.5f, 1.5f, 0.1f);
            shield.AddComponent<ProjectileHitSurfaceShield>().health = 100f;
            fort.rimRend = AssetScope.Child(holder.transform, "Rim").AddComponent<MeshRenderer>();
            fort.rimRend.sharedMaterial = Ui.Material("Rim");
            return fort.GetComponent<Curse>();
        }

        private static Curse HealOnReload()
        {
            var heal = Blessing<Blessing_HealOnReload>("Heal on reload");
            heal.amount = 20f;
            return heal.GetComponent<Curse>();
        }

        /// <summary>Knowledge: a health bar over each enemy.</summary>
        private static Curse Knowledge()
        {
            var knowledge = Curse<Blessing_Knowledge>("Knowledge");
            GameObject bar = Ui.Object(null, "EnemyHealth");
            var healthBar = Ui.Add<HealthBar>(bar.transform, "HealthBar");
            healthBar.fill = Ui.Image(healthBar.transform, "Fill");
            knowledge.knowledgeObject = bar;
            return knowledge;
        }

        private static Curse MadMechanic() => Blessing<Blessing_MadMechanic>("Mad mechanic").GetComponent<Curse>();

        private static Curse Stacking()
        {
            var stacking = Blessing<Blessing_Stacking>("Stacking");
            stacking.key = "Stacking";
            return stacking.GetComponent<Curse>();
        }

        /// <summary>5 s of 1.5 times the speed after each shot.</summary>
        private static Curse TemporaryStats()
        {
            var stats = Blessing<Blessing_TemporaryStats>("Adrenaline");
            stats.tmpStats = new CharacterStatMods { speedMultiplier = 1.5f };
            stats.duration = 5f;
            ShootAction(stats.gameObject).shootEvent.AddListener(stats.AddStats);
            return stats.GetComponent<Curse>();
        }

        /// <summary>The catch phrase sets off the blessing's event (a 5 s speed boost).</summary>
        private static Curse CatchPhrase()
        {
            var phrase = Blessing<Blessing_Trigger_CatchPhrase>("Battle cry", 10f);
            var stats = phrase.gameObject.AddComponent<Blessing_TemporaryStats>();
            stats.tmpStats = new CharacterStatMods { speedMultiplier = 1.5f };
            phrase.eventToCall.AddListener(stats.AddStats);
            return phrase.GetComponent<Curse>();
        }

        /// <summary>The charge-up: after each shot the gun charges for 2 s, then its next bullet
        /// carries a spark; the charge's particles sit at the gun's shoot position.</summary>
        private static Curse WeaponChargeUp()
        {
            var charge = Blessing<Blessing_WeaponChargeUp>("Charge up");
            GameObject go = charge.gameObject;
            charge.chargeUpTime = 2f;
            charge.particleParent = AssetScope.Child(go.transform, "ChargeParticles");
            charge.chargeParts = new[] { AssetScope.Child(charge.particleParent.transform, "Charging").AddComponent<ParticleSystem>() };
            charge.doneParts = new[] { AssetScope.Child(charge.particleParent.transform, "Charged").AddComponent<ParticleSystem>() };
            var once = go.AddComponent<Blessing_AddObjectToBulletOnce>();
            once.addToBullet = Effect("Charged Spark");
            once.objectsToAdd = new ProjectileHitSpawn[0];
            charge.toBullet = go.AddComponent<Blessing_AddObjectToBullet>();
            charge.doneEvent.AddListener(once.DoEffect);
            charge.shootAction = ShootAction(go);
            charge.shootAction.shootEvent.AddListener(charge.Shoot);
            charge.shootAction.shootEvent.AddListener(charge.StartCharging);
            Syncer(go);
            return charge.GetComponent<Curse>();
        }
    }
}
