// Guns, projectiles and damage, melee, throwables and explosions, with the player and the
// loot of the offline scene of the start.
using UnityEngine;
using Xunit;

namespace Tests
{
    public class WeaponTests : PlayerSceneTest
    {
        [Fact]
        public void TheRifleLoadsFromTheBackpackFiresOneBulletPerClickAndReloadsWithR()
        {
            Player player = Spawn();
            Gun gun = Arm(player);
            // Arm hands the player a rifle with 30 rounds in the magazine and no spare rifle ammo
            // in the backpack, so the reload below can only draw on the ammo picked up later.
            Assert.Equal(30, gun.bullets);
            Assert.Equal(0, player.m_inventory.HowManyExistsInInventoryOfType(Host.LootPrefabs.RifleAmmo));

            // One press is one shot. After a single frame the magazine and the count stored for
            // weapon slot 2 both read 29, and exactly one ProjectileHit exists, so the inventory's
            // record follows the gun's.
            Input.Press(KeyCode.Mouse0);
            Frames(1);
            Assert.Equal(29, gun.bullets);
            Assert.Equal(29, player.m_inventory.GetWeaponAmmo(Pickup.EquipSlots.WeaponSlot02));
            Assert.Single(Object.FindObjectsOfType<ProjectileHit>());

            // The dropped ammo gives the reload something to draw from. One round refills the
            // magazine from 29 to 30 and the backpack is left with 29, so this stack must hold 30.
            player.m_interactionHandler.PickUp(Drop(Host.LootPrefabs.RifleAmmo, Vector3.zero));
            Input.Press(KeyCode.R);
            Frames(1);
            Assert.True(gun.reloading);
            // Waiting the gun's own reloadTime, rather than a fixed span, keeps the test valid if
            // that time changes.
            Engine.RunSeconds(gun.reloadTime);

            Assert.Equal(30, gun.bullets);
            Assert.Equal(29, player.m_inventory.HowManyExistsInInventoryOfType(Host.LootPrefabs.RifleAmmo));
            AssertNoExceptions();
        }

        [Fact]
        public void FullAutoFiresAtItsRateWhileHeldAndBurstFiresItsBurstPerClick()
        {
            Player player = Spawn();
            Gun gun = Arm(player);
            // Held for half a second in its first fire mode, the rifle fires five rounds (30 to
            // 25), which ties this test to its fire rate.
            Input.Hold(KeyCode.Mouse0);
            Engine.RunSeconds(0.5f);
            Input.Release(KeyCode.Mouse0);
            Frames(1);
            Assert.Equal(30 - 5, gun.bullets);

            // V sets fire mode 1 on both the gun and the inventory's record for slot 2. The
            // following half-second hold must then fire exactly one burst, so the magazine ends at
            // 25 minus burst.
            Input.Press(KeyCode.V);
            Frames(1);
            Assert.Equal(1, gun.currentFireMode);
            Assert.Equal(1, player.m_inventory.GetWeaponFireMode(Pickup.EquipSlots.WeaponSlot02));
            Engine.RunSeconds(0.2f);
            Input.Hold(KeyCode.Mouse0);
            Engine.RunSeconds(0.5f);
            Input.Release(KeyCode.Mouse0);
            Frames(1);

            Assert.Equal(25 - gun.burst, gun.bullets);
            AssertNoExceptions();
        }

        [Fact]
        public void AnEmptyRifleWithNoAmmoInTheBackpackNeitherFiresNorReloads()
        {
            Player player = Spawn();
            // The rifle taken from Lying starts with 0 bullets, as the next assertion checks, and
            // no ammo is picked up.
            player.m_interactionHandler.PickUp(Lying(Host.LootPrefabs.Rifle));
            Engine.RunSeconds(1f);
            Gun gun = player.m_weaponHandler.rightWeapon.gun;
            Assert.Equal(0, gun.bullets);

            // Neither the click nor R may do anything: no projectile appears and reloading stays
            // false, because neither the magazine nor the backpack holds ammo.
            Input.Press(KeyCode.Mouse0);
            Frames(2);
            Input.Press(KeyCode.R);
            Frames(2);

            Assert.Empty(Object.FindObjectsOfType<ProjectileHit>());
            Assert.False(gun.reloading);
            AssertNoExceptions();
        }

        [Fact]
        public void ABulletThatFliesIntoATargetTakesItsDamageOffTheTargetsHealth()
        {
            Player player = Spawn();
            Gun gun = Arm(player);
            // The target is placed 8 m straight out of the ShootPosition child, so the bullet's
            // path does not depend on where the player looks.
            Transform muzzle = gun.GetComponentInChildren<ShootPosition>().transform;
            Damagable target = Target(muzzle.position + muzzle.forward * 8f, new Vector3(3f, 3f, 1f));

            Input.Press(KeyCode.Mouse0);
            // Twenty frames give the bullet time to cover the 8 m and be spent; no ProjectileHit
            // may be left afterwards.
            Frames(20);

            // 25 damage, less its drop-off over about 7.5 m (to 0.5 at 300 m).
            Assert.InRange(target.CurrentHealth, 75f, 75.1f);
            Assert.Empty(Object.FindObjectsOfType<ProjectileHit>());
            AssertNoExceptions();
        }

        /// <summary>The training dummy, held still as the player is, moved so that its torso stands 6 m
        /// before the gun's muzzle.</summary>
        private static Player DummyBeforeTheMuzzle(Player player, Gun gun)
        {
            Player dummy = OtherPlayer(player);
            HoldStill(player);
            HoldStill(dummy);
            // Twenty frames let both held-still bodies settle before the muzzle position is read.
            Frames(20);
            Transform muzzle = gun.GetComponentInChildren<ShootPosition>().transform;
            // The point 6 m out is shifted by the dummy's current hip-minus-torso offset before
            // MovePlayer is called. This is the offset the summary's torso placement relies on.
            dummy.MovePlayer(muzzle.position + muzzle.forward * 6f + (dummy.m_hip.transform.position - dummy.m_torso.transform.position));
            return dummy;
        }

        [Fact]
        public void ABulletIntoAnotherPlayersTorsoLowersThatPlayersHealthByTheTorsosShare()
        {
            Player player = Spawn();
            Player dummy = DummyBeforeTheMuzzle(player, Arm(player));
            Frames(1);

            Input.Press(KeyCode.Mouse0);
            Frames(5);

            // The expected health scales the rifle's 25 damage by the global multiplier, compared
            // to one decimal place.
            Assert.Equal(100f - 25f * PlayerDeath.globalDmgMultiplier, dummy.m_playerDeath.health, 1);
            AssertNoExceptions();
        }

        [Fact]
        public void ShootingTheTrainingDummyDownCountsAKillAndTheSpawnerBringsANewDummy()
        {
            Player player = Spawn();
            Player dummy = DummyBeforeTheMuzzle(player, Arm(player));

            // At the rate seen above (five rounds per half second), holding for 1.5 s fires about
            // 15 rounds into the torso.
            Input.Hold(KeyCode.Mouse0);
            Engine.RunSeconds(1.5f);
            Input.Release(KeyCode.Mouse0);

            Assert.True(dummy.m_playerDeath.isDown);
            Assert.Equal(1, PlayerDummySpawner.CurrentKills);
            Assert.Equal("YOU KILLED A TARGET DUMMY", InventoryUI.instance.GetComponentInChildren<KillFeedback>().youKilledText.text);
            // After 3.5 s there must be a living Player that is neither the shooter nor the downed
            // dummy. This is how the spawner's new dummy is told apart.
            Engine.RunSeconds(3.5f);
            Assert.Contains(Object.FindObjectsOfType<Player>(), p => p != player && p != dummy && !p.m_playerDeath.isDown);
            AssertNoExceptions();
        }

        [Fact]
        public void APunchThatLandsWhileTheFistSwingsHurtsAndPushesWhatItHits()
        {
            Player player = Spawn();
            MeleeWeapon fist = player.m_rightHand.GetComponent<MeleeWeapon>();
            // The target sits one metre ahead of the right hand. It is made non-kinematic and
            // gravity-free, so the push shows up as velocity without the target falling.
            Damagable target = Target(player.m_rightHand.transform.position + Vector3.forward, Vector3.one, true);
            target.GetComponent<Rigidbody>().isKinematic = false;
            target.GetComponent<Rigidbody>().useGravity = false;
            Frames(30);
            // The collision is built by hand, with a relative velocity of 10 along z, and sent
            // straight to the fist. The hit therefore does not depend on the arm's real motion
            // reaching the target.
            var contact = new ContactPoint(target.transform.position, Vector3.back);
            var hit = new Collision(target.GetComponent<Collider>(), new Vector3(0f, 0f, 10f), Vector3.zero, contact);

            // Before any click, the same contact leaves health at 100: the fist only hurts while
            // it swings.
            Engine.CallMessage(fist, "OnCollisionEnter", hit);
            Assert.Equal(100f, target.CurrentHealth);

            Input.Press(KeyCode.Mouse0);
            Frames(5);
            // Five frames into the swing the contact counts. It takes damageOnHit off the target
            // and gives it velocity along +z.
            Engine.CallMessage(fist, "OnCollisionEnter", hit);
            Frames(2);

            Assert.Equal(100f - fist.damageOnHit, target.CurrentHealth);
            Assert.True(target.GetComponent<Rigidbody>().velocity.z > 0f);
            AssertNoExceptions();
        }

        [Fact]
        public void AHeldKnifeSwingsOnClickAndItsHitOnAnotherPlayerGoesToThatPlayersHealth()
        {
            Player player = Spawn();
            player.m_interactionHandler.PickUp(Drop(Host.LootPrefabs.Knife, Vector3.zero));
            Engine.RunSeconds(1f);
            MeleeWeapon knife = player.m_weaponHandler.rightWeapon.GetComponent<MeleeWeapon>();
            Player dummy = OtherPlayer(player);
            Collider torso = dummy.m_torso.GetComponent<Collider>();
            var hit = new Collision(torso, new Vector3(0f, 0f, 10f), Vector3.zero, new ContactPoint(torso.transform.position, Vector3.back));

            Input.Press(KeyCode.Mouse0);
            Frames(5);
            // The hit is delivered twice, yet health falls by only one damageOnHit times the
            // global multiplier, so repeated contacts in one swing do not stack.
            Engine.CallMessage(knife, "OnCollisionEnter", hit);
            Engine.CallMessage(knife, "OnCollisionEnter", hit);

            Assert.Equal(100f - knife.damageOnHit * PlayerDeath.globalDmgMultiplier, dummy.m_playerDeath.health, 3);
            Assert.NotNull(GameObject.Find("Hit Effect(Clone)"));
            AssertNoExceptions();
        }

        [Fact]
        public void AGrenadesBlastHurtsANearTargetMoreThanAFarOneAndNothingBeyondItsRadius()
        {
            Spawn();
            // Radius and damage are read from the object the grenade's SpawnObject spawns, not
            // from fixed numbers.
            GameObject blast = LootDatabase.Instance.GetDataEntry(Host.LootPrefabs.Grenade).prefab.GetComponent<SpawnObject>().objectToSpawn;
            float radius = blast.GetComponent<Explosion>().radius;
            float damage = blast.GetComponent<Explosion>().damage;
            Vector3 at = new Vector3(30f, 0f, 0f);
            Damagable near = Target(at + Vector3.right * 1f, Vector3.one, true);
            Damagable far = Target(at + Vector3.right * 4f, Vector3.one, true);
            Damagable outside = Target(at + Vector3.right * (radius + 1f), Vector3.one, true);
            // Only the two in-range targets are marked as main damagables. The expected values
            // fall off linearly with distance: with radius 6 and damage 100, the near target at 1
            // m loses 100·5/6 ≈ 83.3 and the far one at 4 m loses 100·2/6 ≈ 33.3.
            near.isMainDamagableOnBody = far.isMainDamagableOnBody = true;

            Object.Instantiate(blast, at, Quaternion.identity);
            Frames(1);

            Assert.Equal(100f - damage * (radius - 1f) / radius, near.CurrentHealth, 3);
            Assert.Equal(100f - damage * (radius - 4f) / radius, far.CurrentHealth, 3);
            Assert.Equal(100f, outside.CurrentHealth);
            AssertNoExceptions();
        }

        [Fact]
        public void ABlastDoesNotReachATargetBehindAWallOfTheMap()
        {
            Spawn();
            GameObject blast = LootDatabase.Instance.GetDataEntry(Host.LootPrefabs.Grenade).prefab.GetComponent<SpawnObject>().objectToSpawn;
            Vector3 at = new Vector3(30f, 0f, 0f);
            Damagable behind = Target(at + Vector3.right * 3f, Vector3.one, true);
            Damagable beside = Target(at + Vector3.forward * 3f, Vector3.one, true);
            // A thin box on the Map layer stands at x = 31.5, between the blast at x = 30 and the
            // target at x = 33. The target 3 m along z has a clear line and must still be hurt, so
            // the wall, not the distance, is what blocks the blast.
            var wall = new GameObject("Wall");
            wall.layer = LayerMask.NameToLayer("Map");
            wall.transform.position = at + Vector3.right * 1.5f;
            wall.AddComponent<BoxCollider>().size = new Vector3(0.2f, 5f, 5f);

            Object.Instantiate(blast, at, Quaternion.identity);
            Frames(1);

            Assert.Equal(100f, behind.CurrentHealth);
            Assert.True(beside.CurrentHealth < 100f);
            AssertNoExceptions();
        }

        [Fact]
        public void AGrenadeTakenIntoTheThrowSlotIsThrownOnClickAndGoesOffAfterItsCount()
        {
            Player player = Spawn();
            player.m_interactionHandler.PickUp(Drop(Host.LootPrefabs.Grenade, Vector3.zero));
            Engine.RunSeconds(3f);

            // Alpha4 must select ThrowableSlot and show a throwing preview. The click then throws
            // the only grenade, leaving none in the inventory.
            Input.Press(KeyCode.Alpha4);
            Frames(1);
            Assert.Equal(Pickup.EquipSlots.ThrowableSlot, player.m_weaponHandler.CurrentWeapon);
            Assert.NotNull(player.m_weaponHandler.m_throwingObjectPreview);
            Input.Press(KeyCode.Mouse0);
            Engine.RunSeconds(0.5f);

            Assert.Equal(0, player.m_inventory.GetCountOfItemInInventory(Host.LootPrefabs.Grenade));
            // The flying grenade is found by its TrejectoryCalculator. Two seconds later the
            // explosion exists and the calculator is destroyed, which Unity's overloaded ==
            // reports as null.
            TrejectoryCalculator flying = Object.FindObjectOfType<TrejectoryCalculator>();
            Assert.NotNull(flying);
            Assert.Null(GameObject.Find("Grenade Explosion(Clone)"));
            Engine.RunSeconds(2f);

            Assert.NotNull(GameObject.Find("Grenade Explosion(Clone)"));
            Assert.True(flying == null);
            AssertNoExceptions();
        }
    }
}
