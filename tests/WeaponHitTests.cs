// The start's weapons in a match joined from its menu reach a player ahead: the rifle's shots (at any
// part of her body, also with a second rifle on each back) and the knife's swing send the damage
// request, and a thrown grenade flies off before it goes off.
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Host;
using Landfall.Network;
using TABGPhoton.Common;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class WeaponHitTests : MatchTest
    {
        private static List<byte[]> Requests(byte tag) => LocalGameServer.Taken((byte)OperationCode.RaiseEvent)
            .Where(p => (byte)p[ParameterCode.Custom] == tag)
            .Select(p => (byte[])p[ParameterCode.Data]).ToList();

        /// <summary>Joins a started match where Ann (index 7) stands that far ahead of the local player,
        /// who is handed the loot item (into the slot) and lets it settle in the hands.</summary>
        private static void JoinWithAnnAhead(float distance, int loot, byte slot)
        {
            JoinMatch(() => { });
            OtherPlayerJoins(7, 7, "Ann");
            PlayerStandsAt(7, new Vector3(0f, 0f, distance));
            SendState(GameState.Started);
            Give(100, loot, 1, slot);
            Engine.RunSeconds(1f);
        }

        private static void Give(int networkIndex, int loot, int quantity, byte slot) => Send(EventCode.WeaponPickup, w =>
        {
            w.Write(LocalIndex);
            w.Write(networkIndex);
            w.Write(loot);
            w.Write(quantity);
            w.Write(slot);
        });

        [Fact]
        public void ARifleHandedToAPlayerWhoIsNotInTheMatchIsTakenAwayAgain()
        {
            JoinMatch(() => { });
            Send(EventCode.WeaponPickup, w =>
            {
                w.Write((byte)9);
                w.Write(100);
                w.Write(LootPrefabs.Rifle);
                w.Write(1);
                w.Write((byte)1);
            });
            Engine.RunFrame();

            Assert.DoesNotContain(Object.FindObjectsOfType<Pickup>(), p => p.m_itemIndex == LootPrefabs.Rifle);
        }

        private static void Click()
        {
            Input.Press(KeyCode.Mouse0);
            Engine.RunSeconds(0.5f);
        }

        [Fact]
        public void AShotAtAPlayerAheadSendsTheDamageRequestForHer()
        {
            JoinWithAnnAhead(8f, LootPrefabs.Rifle, 1);
            Give(101, LootPrefabs.RifleAmmo, 30, 0);
            Input.Press(KeyCode.R);
            Engine.RunSeconds(2f);

            Click();

            Assert.Equal(7, Assert.Single(Requests(EventTags.Client_RequestDamageEntity))[1]);
        }

        [Fact]
        public void WithARifleOnTheBackTheBodyStaysTogetherAndShotsAtHerChestHitHer()
        {
            JoinWithAnnAhead(8f, LootPrefabs.Rifle, 2);
            Give(101, LootPrefabs.Rifle, 1, 1);
            Give(102, LootPrefabs.RifleAmmo, 30, 0);
            Send(EventCode.ChangeWeapon, w => { w.Write((byte)7); w.Write((byte)1); w.Write(LootPrefabs.Rifle); w.Write(LootPrefabs.Rifle); w.Write(-1); w.Write(0); w.Write(-1); });
            Input.Press(KeyCode.R);
            Engine.RunSeconds(2f);

            Click();
            Click();
            Click();

            Player player = Player.localPlayer;
            Assert.InRange(Vector3.Distance(player.m_hip.transform.position, player.m_torso.transform.position), 0f, 0.5f);
            Assert.Equal(3, Requests(EventTags.Client_RequestDamageEntity).Count(hit => hit[1] == 7));
        }

        [Fact]
        public void AShotAtHerLegsSendsTheDamageRequestForHer()
        {
            JoinWithAnnAhead(8f, LootPrefabs.Rifle, 1);
            Give(101, LootPrefabs.RifleAmmo, 30, 0);
            Input.Press(KeyCode.R);
            // The view tilts down onto her legs.
            Input.SetAxis("Mouse Y", -3.5f);
            Engine.RunFrame();
            Input.SetAxis("Mouse Y", 0f);
            Engine.RunSeconds(2f);

            Click();

            byte[] hit = Assert.Single(Requests(EventTags.Client_RequestDamageEntity));
            Assert.Equal(7, hit[1]);
            // The part pushed, by its rig index: the legs, knees and feet come after the hip, torso, head, arms and hands.
            Assert.InRange(hit[hit.Length - 2], 7, 12);
        }

        [Fact]
        public void AKnifeSwingAtAPlayerWithinReachSendsTheDamageRequestForHer()
        {
            JoinWithAnnAhead(1.2f, LootPrefabs.Knife, 4);

            Click();

            Assert.Equal(7, Assert.Single(Requests(EventTags.Client_RequestDamageEntity))[1]);
        }

        [Fact]
        public void AThrownGrenadeFliesSeveralMetresBeforeItGoesOff()
        {
            JoinWithAnnAhead(20f, LootPrefabs.Grenade, 8);
            Input.Press(KeyCode.Alpha4);
            // A throw waits 3 s after the last (and the first, after the player's start).
            Engine.RunSeconds(2f);
            Click();
            // The server answers the throw request with the throw: its thrower, item, count, position and direction.
            byte[] request = Assert.Single(Requests(EventTags.Client_RequestThrow));
            Send(EventCode.ItemThrown, w =>
            {
                w.Write(request[0]);
                w.Write(102);
                w.Write(request, 1, request.Length - 1);
                w.Write(false);
            });
            Transform grenade = Object.FindObjectOfType<Grenade>().transform;
            Vector3 from = grenade.position;
            Engine.RunSeconds(1.5f);

            Assert.True(Vector3.Distance(from, grenade.position) > 5f, grenade.position.ToString());
            Engine.RunSeconds(1f);
            Assert.NotNull(GameObject.Find("Grenade Explosion(Clone)"));
        }
    }
}
