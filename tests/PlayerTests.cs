// The player from the prefab in the offline scene of the start: spawn and
// control, ragdoll locomotion (getting up after a fall, the steps' sounds), camera and aim,
// health/down/death, revive.
using System.Linq;
using FMODUnity;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test builds the scene with Spawn, drives it with frames, seconds and simulated input,
    /// then checks the player's state and ends with AssertNoExceptions, which fails if any frame
    /// logged an exception through the handler the base class installs.
    /// </summary>
    public class PlayerTests : PlayerSceneTest
    {
        [Fact]
        public void TheControlledPlayerBecomesTheLocalPlayerWithItsInventoryScreenAndTheDummyDoesNot()
        {
            Player player = Spawn();
            Frames(1);

            // The controlled player and the dummy come from different prefabs, and only the
            // controlled one gets an enabled audio listener and a head on the LocalPlayer layer.
            Assert.Equal("Player(Clone)", player.name);
            Assert.Equal("InventoryUI(Clone)", InventoryUI.instance.name);
            Assert.True(player.m_studioListener.enabled);
            Assert.Equal(LayerMask.NameToLayer("LocalPlayer"), player.m_head.gameObject.layer);
            Player dummy = OtherPlayer(player);
            Assert.Equal("Dummy(Clone)", dummy.name);
            Assert.False(dummy.m_studioListener.enabled);
            // Exactly one inventory screen exists, so spawning the dummy must not create a second
            // one.
            Assert.Single(Object.FindObjectsOfType<InventoryUI>());
            AssertNoExceptions();
        }

        [Fact]
        public void ACurseThatDoublesThePlayersSizeRescalesTheRagdollAroundItsHip()
        {
            Player player = Spawn();
            HoldStill(player);
            // The hip-to-head distance is measured in the held pose before the curse so it can be
            // compared afterwards: a reach of 0.8 must become 1.6, checked to three decimals.
            float reach = Vector3.Distance(player.m_hip.transform.position, player.m_head.transform.position);
            Engine.BuildingAssets = true;
            var giant = new GameObject("Giant").AddComponent<Blessing_CharacterStats>();
            giant.statMods = new CharacterStatMods { sizeMultiplier = 2f };
            Engine.BuildingAssets = false;

            player.GetComponent<CurseHandler>().ApplyCurse(giant, shouldPlayVisual: false);
            // Eight frames give the curse time to rescale the body before the scale and the
            // distance are read.
            Frames(8);

            Assert.Equal(Vector3.one * 2f, player.transform.localScale);
            Assert.Equal(2f * reach, Vector3.Distance(player.m_hip.transform.position, player.m_head.transform.position), 3);
            AssertNoExceptions();
        }

        [Fact]
        public void ThePlayerAndTheDummyInFrontOfItStandOnTheGround()
        {
            Player player = Spawn();
            // Three seconds let both ragdolls settle. The checks then put each hip between 0.8 and
            // 1.2 and the left foot within 0.1 above y = 0.
            Engine.RunSeconds(3f);

            foreach (Player standing in new[] { player, OtherPlayer(player) })
            {
                Assert.True(standing.standingData.isGrounded);
                Assert.InRange(standing.m_hip.transform.position.y, 0.8f, 1.2f);
                Assert.InRange(standing.footLeft.transform.position.y, 0f, 0.1f);
            }
            // The dummy must stand more than 5 units along +z, which is in front of the spawned
            // player.
            Assert.True(OtherPlayer(player).m_hip.transform.position.z > 5f);
            AssertNoExceptions();
        }

        [Fact]
        public void HoldingForwardPushesTheRagdollAlongTheWayThePlayerLooks()
        {
            Player player = Spawn();
            // Turning the yaw pivot 90 degrees about y points the view along +x. One second of W
            // must then move the hip more than 1 unit along x and less than 0.1 along z.
            player.xRot.rotation = Quaternion.Euler(0f, 90f, 0f);
            Vector3 start = player.m_hip.transform.position;

            Input.Hold(KeyCode.W);
            Engine.RunSeconds(1f);

            Vector3 moved = player.m_hip.transform.position - start;
            Assert.True(moved.x > 1f, moved.ToString());
            Assert.True(Mathf.Abs(moved.z) < 0.1f, moved.ToString());
            AssertNoExceptions();
        }

        [Fact]
        public void WalkingSoundsTheStepOfEachFootThatComesDown()
        {
            Player player = Spawn();
            // The first second lets the player settle. Clearing the recorded one-shots afterwards
            // keeps any sounds from that second out of the count.
            Engine.RunSeconds(1f);
            RuntimeManager.PlayedOneShots.Clear();

            Input.Hold(KeyCode.W);
            Engine.RunSeconds(1f);

            // One second of walking must record at least two ground step events, at least one per
            // foot, and no more than 100.
            Assert.InRange(RuntimeManager.PlayedOneShots.Count(sound => sound.path == "event:/Player/stepGround"), 2, 100);
            AssertNoExceptions();
        }

        [Fact]
        public void AJumpRightAfterTouchingTheGroundLiftsTheBodyAndOneInTheAirDoesNot()
        {
            Player player = Spawn();
            // Only the root is lifted 3 units, so 0.3 s later the body is still in the air. Space
            // pressed then must leave the hip falling two frames later.
            player.transform.position = Vector3.up * 3f;
            Engine.RunSeconds(0.3f);
            Input.Press(KeyCode.Space);
            Frames(2);
            Assert.True(player.m_hip.GetComponent<Rigidbody>().velocity.y < 0f);

            // After two more seconds the player has landed, and the same key must now give the hip
            // an upward velocity within three frames.
            Engine.RunSeconds(2f);
            Input.Press(KeyCode.Space);
            Frames(3);

            Assert.True(player.m_hip.GetComponent<Rigidbody>().velocity.y > 0f);
            // jumps reads 0 after this jump. In the downed test a refused jump leaves it at 1.
            Assert.Equal(0, player.GetComponent<MovementHandler>().jumps);
            Engine.RunSeconds(0.1f);
            // 0.1 s after the jump the body is off the ground, and one more second brings it back
            // down.
            Assert.False(player.standingData.isGrounded);
            Engine.RunSeconds(1f);
            Assert.True(player.standingData.isGrounded);
            AssertNoExceptions();
        }

        [Fact]
        public void AfterAFallFromHighUpThePlayerStandsAgainWithItsViewAtItsHeight()
        {
            Player player = Spawn();
            // Moving every rigidbody part, and not the root, drops the ragdoll itself from 14
            // units above its stance.
            foreach (Rigidbody part in player.GetComponentsInChildren<Rigidbody>()) part.transform.position += Vector3.up * 14f;

            Engine.RunSeconds(5f);

            Assert.InRange(player.m_hip.transform.position.y, 0.8f, 1.2f);
            // Once the player is up again, the camera must sit between 1.7 and 2.1, roughly 0.9
            // above the hip band.
            Assert.InRange(player.m_playerCamera.transform.position.y, 1.7f, 2.1f);
            AssertNoExceptions();
        }

        [Fact]
        public void MovingTheMouseTurnsTheViewAndAHitShakesTheCameraUntilItSettles()
        {
            Player player = Spawn();
            Transform shake = player.GetComponentInChildren<WobbleShake>().transform;

            // The axes are held for ten frames and then zeroed. A positive Mouse X must turn the
            // yaw to between 20 and 180 degrees, and a positive Mouse Y must give a pitch rotation
            // below -5.
            Input.SetAxis("Mouse X", 2f);
            Input.SetAxis("Mouse Y", 1f);
            Frames(10);
            Input.SetAxis("Mouse X", 0f);
            Input.SetAxis("Mouse Y", 0f);
            Assert.True(player.xRot.eulerAngles.y > 20f && player.xRot.eulerAngles.y < 180f);
            Assert.True(player.yRot.GetComponent<TABG.MouseYLook>().rotation < -5f);

            player.m_playerDeath.TakeDamage(Vector3.right * 40f, player.m_hip.transform.position);
            Frames(3);
            // The shake is measured as the angle between the shake transform's local rotation and
            // identity, three frames after a sideways hit of 40.
            float shaken = Quaternion.Angle(shake.localRotation, Quaternion.identity);
            Engine.RunSeconds(3f);
            float settled = Quaternion.Angle(shake.localRotation, Quaternion.identity);
            Assert.True(shaken > 1f, shaken.ToString());
            // After three seconds the angle must be under a quarter of its peak: a shake of 8
            // degrees must settle below 2.
            Assert.True(settled < shaken / 4f, settled + " of " + shaken);
            AssertNoExceptions();
        }

        [Fact]
        public void DamageAndHealingMoveHealthAndALethalHitDownsThenKillsTheOfflinePlayer()
        {
            Player player = Spawn();
            PlayerDeath death = player.m_playerDeath;

            death.TakeDamage(Vector3.up * 30f, player.m_hip.transform.position);
            // Health starts at 100. Damage is scaled by globalDmgMultiplier but healing is not, so
            // with a multiplier m the health goes 100 - 30m, then 110 - 30m.
            Assert.Equal(100f - 30f * PlayerDeath.globalDmgMultiplier, death.health, 3);
            death.Heal(10f);
            Assert.Equal(100f - 30f * PlayerDeath.globalDmgMultiplier + 10f, death.health, 3);

            // A hit of 500 first only downs the player. In this offline scene the downed player is
            // dead three frames later, and the locked-out screen exists.
            death.TakeDamage(Vector3.up * 500f, player.m_hip.transform.position);
            Assert.True(death.isDown);
            Assert.False(death.dead);
            Frames(3);

            Assert.True(death.dead);
            Assert.Equal(-2, player.anim.animationState);
            Assert.NotNull(Object.FindObjectOfType<UILockedOutScreen>());
            AssertNoExceptions();
        }

        [Fact]
        public void ADownedPlayerNeitherJumpsNorPicksAnythingUp()
        {
            Player player = Spawn();
            // Half a second lets the body settle. TouchGround then fakes the feet's ground
            // contact, so the refused jump is caused by being downed, not by being airborne.
            Engine.RunSeconds(0.5f);
            player.m_playerDeath.GetDowned();
            TouchGround(player);

            Input.Press(KeyCode.Space);
            Frames(2);
            // The ammo is dropped at the origin and handed straight to PickUp, so the refusal
            // cannot come from distance or aim.
            player.m_interactionHandler.PickUp(Drop(Host.LootPrefabs.RifleAmmo, Vector3.zero));

            Assert.Equal(1, player.GetComponent<MovementHandler>().jumps);
            Assert.Equal(0, player.m_inventory.HowManyExistsInInventoryOfType(Host.LootPrefabs.RifleAmmo));
            AssertNoExceptions();
        }

        [Fact]
        public void ADownedTeammateInFrontIsRevivedByInteractingWithIt()
        {
            Player player = Spawn();
            // The teammate is an uncontrolled copy of the dummy prefab, 1.5 units in front of the
            // view.
            Player mate = Teammate(player, 1.5f);
            mate.m_playerDeath.TakeDamage(Vector3.up * 60f, mate.m_hip.transform.position);
            mate.m_playerDeath.GetDowned();
            // Aiming at the torso and running one frame lets the player's look register the downed
            // teammate before F is pressed.
            Aim(player, mate.m_torso.transform.position);
            Frames(1);

            Input.Press(KeyCode.F);
            Frames(2);
            // Within two frames of F, both sides must show the revive: the reviver is ressing and
            // the teammate is being helped up.
            Assert.True(player.m_resurection.isRessing);
            Assert.True(mate.m_playerDeath.isBeingHelpedUp);
            Engine.RunSeconds(7f);

            Assert.False(mate.m_playerDeath.isDown);
            Assert.False(player.m_resurection.isRessing);
            // After seven seconds the revive has finished, and the teammate is back up with
            // exactly 15 health, not what was left after the 60 damage.
            Assert.Equal(15f, mate.m_playerDeath.health);
            AssertNoExceptions();
        }
    }
}
