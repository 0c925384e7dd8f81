// The start's sight and nail gun in a match joined from its menu: a rifle bought with the sight is aimed
// through it, and the nail gun's synced nails follow the server, in the first match and the next.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ExitGames.Client.Photon;
using Host;
using Landfall.Network;
using TABGPhoton.Common;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test joins a match and then drives it only by sending server events, holding or
    /// pressing keys, clicking buttons and running engine frames, and checks the local player's
    /// objects.
    /// </summary>
    public class AttachmentAndSyncTests : MatchTest
    {
        /// <summary>
        /// Vectors go into event payloads as three floats in x, y, z order.
        /// </summary>
        private static void Write(BinaryWriter w, Vector3 v)
        {
            w.Write(v.x);
            w.Write(v.y);
            w.Write(v.z);
        }

        [Fact]
        public void ARifleBoughtWithTheSightIsAimedThroughItAndLetGoBack()
        {
            JoinMatch(() => { });
            Send(EventCode.GunPurchased, 18, w =>
            {
                w.Write(LocalIndex);
                w.Write(0f);
                w.Write(LootPrefabs.Rifle);
                w.Write(100);
                w.Write(30);
                w.Write(1);
                w.Write(LootPrefabs.Sight);
            });
            // Half a second of frames runs before the lookup below; if the rifle or its attachment
            // is not built by then, the GetComponentInChildren chain yields null and the test
            // fails with a null reference.
            Engine.RunSeconds(0.5f);
            Player player = Player.localPlayer;
            Transform eye = player.m_weaponHandler.rightWeapon.GetComponentInChildren<WeaponAttatchment>().GetComponentInChildren<ScopeADS>().transform;
            Camera camera = player.m_playerCamera.GetComponent<Camera>();

            Input.Hold(KeyCode.Mouse1);
            Engine.RunSeconds(0.5f);
            Assert.True(Vector3.Distance(camera.transform.position, eye.position) < 0.05f, camera.transform.position + " " + eye.position);
            // Assert.Equal with precision 0 rounds both values to whole numbers, so 40.4 passes
            // and 40.6 fails.
            Assert.Equal(40f, camera.fieldOfView, 0);

            // Letting go must restore the field of view from the options and take the camera more
            // than 0.3 m from the scope point.
            Input.Release(KeyCode.Mouse1);
            Engine.RunSeconds(0.5f);
            Assert.Equal(OptionsHolder.FOV, camera.fieldOfView, 0);
            Assert.True(Vector3.Distance(camera.transform.position, eye.position) > 0.3f);
        }

        [Fact]
        public void TheNailGunsSyncedNailsFollowTheServerInTheFirstMatchAndAfterLeaving()
        {
            JoinMatch(() => { });
            SendState(GameState.Started);
            // The local shot asks for its sync with its own index; the server's answer moves its watcher.
            Send(EventCode.WeaponPickup, w => { w.Write(LocalIndex); w.Write(100); w.Write(LootPrefabs.Nails); w.Write(20); w.Write((byte)0); });
            Send(EventCode.WeaponPickup, w => { w.Write(LocalIndex); w.Write(101); w.Write(LootPrefabs.NailGun); w.Write(1); w.Write((byte)2); });
            Engine.RunSeconds(1f);
            Input.Press(KeyCode.Mouse0);
            Engine.RunSeconds(0.2f);
            // Vectors go into event payloads as three floats in x, y, z order.
            byte[] fire = Assert.Single(Sent(SubOpCode.PlayerFiringMode));
            Assert.Equal((byte)(FiringMode.Semi | FiringMode.ContainsDirection | FiringMode.WantsToBeSynced), fire[1]);
            ProjectileSyncWatcher own = Object.FindObjectOfType<ProjectileSyncWatcher>();
            Assert.Equal(own.WatcherIndex, System.BitConverter.ToInt32(fire, fire.Length - 4));
            // No frame runs before the assert, so the watcher must take index 5 while the event is
            // being handled.
            Send(EventCode.FireSync, w => { w.Write(own.WatcherIndex); w.Write(5); });
            Assert.Equal(5, own.WatcherIndex);

            AnnsSyncedNailSticksInTheHipTheServerNames();

            Input.Press(KeyCode.Escape);
            Engine.RunFrame();
            Click("Leave");
            // Up to 300 frames are allowed for the main menu to load; if it never does, the loop
            // ends without failing and the steps after it run anyway.
            for (int i = 0; i < 300 && SceneManager.GetActiveScene().name != Scenes.MainMenu; i++) Engine.RunFrame();
            Engine.RunSeconds(1f);
            LocalGameServer.OpenRoom("next", RoomProperties(MatchMode.SOLO, GameMode.BattleRoyale), LocalIndex);
            Click("Decline");
            Click("Ready");
            Click("BattleRoyale");
            // Up to 60 frames are allowed for the new match's handler and its local player to
            // exist; the check below reads LocalPlayer.
            for (int i = 0; i < 60 && (PhotonServerHandler.instance == null || PhotonServerHandler.instance.LocalPlayer == null); i++) Engine.RunFrame();

            // The second run reuses Ann's index 7, and Single below throws if a nail from the
            // first match still carries it.
            AnnsSyncedNailSticksInTheHipTheServerNames();
        }

        /// <summary>Ann joins 8 m ahead with the nail gun and fires it (synced, index 7) back along z; the
        /// server's sync sticks her nail in the local player's hips.</summary>
        private static void AnnsSyncedNailSticksInTheHipTheServerNames()
        {
            OtherPlayerJoins(7, 7, "Ann");
            PlayerStandsAt(7, new Vector3(0f, 0f, 8f));
            Send(EventCode.ChangeWeapon, w => { w.Write((byte)7); w.Write((byte)2); w.Write(-1); w.Write(LootPrefabs.NailGun); w.Write(-1); w.Write(0); w.Write(-1); });
            Engine.RunSeconds(0.5f);
            Send(EventCode.PlayerFire, w =>
            {
                w.Write((byte)7);
                w.Write((byte)(FiringMode.Semi | FiringMode.ContainsDirection | FiringMode.WantsToBeSynced));
                w.Write(LootPrefabs.Nails);
                Write(w, new Vector3(0f, 1.3f, 7f));
                w.Write((byte)5);
                w.Write(7);
            });
            // The nail is looked up right after the send with no frame run, so it and its watcher
            // must exist once the fire event is handled; Single throws unless exactly one nail
            // carries index 7.
            ProjectileHitSticky nail = Object.FindObjectsOfType<ProjectileHitSticky>().Single(n => n.GetComponent<ProjectileSyncWatcher>().WatcherIndex == 7);
            Send(EventCode.SpawnProjectileSync, w =>
            {
                w.Write(7);
                w.Write(false);
                w.Write(new byte[3]);
                w.Write((byte)SyncProjectileDataType.RigidBodyVector3);
                w.Write(PhotonServerHandler.instance.LocalPlayer.PlayerIndex);
                w.Write((byte)0);
                Write(w, new Vector3(0f, 0.1f, 0f));
            });
            // One frame after the sync, the nail must hang on the local player's hip transform.
            Engine.RunFrame();
            Assert.Same(Player.localPlayer.m_hip.transform, nail.stuckTransform);
        }
    }
}
