// Player replication and projectile sync in a match joined from the start's menu: what the
// local player's client sends through the server handler, relayed by the test as the server would,
// moves the remote player's copy; the server's player updates steer remote ragdolls; synced
// projectile values go out to the server and come back to the watcher that registered for them; the
// server's chunk spawns the match's car, its seat answer seats the local driver and the driving goes out.
// A chat message the server throws lands as a talking rock.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ExitGames.Client.Photon;
using Landfall.Network;
using TABGPhoton.Common;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class NetworkPlayerTests : MatchTest
    {
        private readonly List<string> m_Errors = new List<string>();

        public NetworkPlayerTests()
        {
            Debug.LogHandler = (type, message) =>
            {
                if (type == LogType.Exception || type == LogType.Error) m_Errors.Add(message);
            };
        }

        private void AssertNoErrors() => Assert.True(m_Errors.Count == 0, string.Join("\n", m_Errors));

        /// <summary>The server's player-update event for one player on foot: a time stamp, then the
        /// player's index, what the update holds (everything), its driving state (none) and its state
        /// as the player's client packed it after its index; no cars.</summary>
        private static void SendPlayerState(float stamp, byte index, byte[] state)
        {
            Send(EventCode.PlayerMoved, w =>
            {
                w.Write(stamp);
                w.Write((byte)1);
                w.Write(index);
                w.Write((byte)PacketContainerFlags.All);
                w.Write((byte)DrivingState.None);
                w.Write(state);
                w.Write((byte)0);
            });
        }

        /// <summary>A player's state packed as its client sends it after its index: position, view
        /// (pitch, yaw), aiming, movement direction and movement flags.</summary>
        private static byte[] State(Vector3 position, float yaw, byte flags = 0)
        {
            var bytes = new MemoryStream();
            using (var w = new BinaryWriter(bytes))
            {
                w.Write(position.x);
                w.Write(position.y);
                w.Write(position.z);
                w.Write(0f);
                w.Write(yaw);
                w.Write(false);
                w.Write(NetworkOptimizationHelper.OptimizeDirection(Vector3.zero));
                w.Write(flags);
            }
            return bytes.ToArray();
        }

        private static Player RemotePlayer(byte index) => Object.FindObjectsOfType<Player>().First(p => p.name.EndsWith(" : " + index));

        /// <summary>Joins a match (the local player at LocalIndex), held still (the match scene has no
        /// ground), and lets player 7 join; the errors logged from here on count.</summary>
        private Player JoinWithAnn()
        {
            JoinMatch(() => { });
            Player local = Player.localPlayer;
            local.GetComponentInChildren<PlayerStaticAnimations>().EnableStaticAnims();
            OtherPlayerJoins(7, 7, "Ann");
            m_Errors.Clear();
            return local;
        }

        private int m_Relayed;

        /// <summary>Plays the server: relays each player update the client has sent since the last call
        /// to the others, as the state of the player at that index.</summary>
        private void Relay(byte asIndex)
        {
            List<byte[]> updates = Sent(SubOpCode.PlayerUpdate);
            for (; m_Relayed < updates.Count; m_Relayed++)
            {
                Assert.Equal(LocalIndex, updates[m_Relayed][0]);
                SendPlayerState(Time.time, asIndex, updates[m_Relayed].Skip(1).ToArray());
            }
        }

        [Fact]
        public void WhatTheLocalClientSendsForItsPlayerMovesThatPlayersCopyWhenTheServerRelaysIt()
        {
            Player local = JoinWithAnn();
            local.xRot.rotation = Quaternion.Euler(0f, 90f, 0f);
            Input.Hold(KeyCode.W);
            Engine.RunSeconds(0.5f);
            Assert.InRange(Sent(SubOpCode.PlayerUpdate).Count, 4, 6);

            Relay(7);
            Engine.RunFrame();
            Player remote = RemotePlayer(7);
            Assert.False(remote.GetComponent<HasControl>().hasControl);
            Assert.True(Vector3.Distance(local.m_hip.transform.position, remote.m_hip.transform.position) < 0.1f, remote.m_hip.transform.position.ToString());
            Assert.Equal(90f, remote.xRot.eulerAngles.y, 2);
            Assert.True(remote.input.isWalkingForward);

            // The local player is carried off; its updates, relayed as they go out, bring the copy along.
            remote.GetComponentInChildren<PlayerStaticAnimations>().EnableStaticAnims();
            local.transform.position += new Vector3(3f, 0f, 1f);
            for (int i = 0; i < 60; i++)
            {
                Relay(7);
                Engine.RunFrame();
            }

            Assert.True(Vector3.Distance(local.m_hip.transform.position, remote.m_hip.transform.position) < 0.2f, remote.m_hip.transform.position.ToString());
            AssertNoErrors();
        }

        [Fact]
        public void ARemoteCopyGlidesToANearStateJumpsToAFarOneAndIgnoresAnOlderOne()
        {
            JoinWithAnn();
            Vector3 start = new Vector3(10f, 5f, 0f);
            SendPlayerState(1f, 7, State(start, 0f));
            Engine.RunFrame();
            Player remote = RemotePlayer(7);
            remote.GetComponentInChildren<PlayerStaticAnimations>().EnableStaticAnims();
            Transform hip = remote.m_hip.transform;
            float x = hip.position.x;

            SendPlayerState(2f, 7, State(start + Vector3.right * 2f, 0f));
            Engine.RunFrame();
            Engine.RunFrame();
            Assert.InRange(hip.position.x - x, 0.05f, 1f);
            Engine.RunSeconds(0.1f);
            SendPlayerState(2.1f, 7, State(start + Vector3.right * 2f, 0f));
            Engine.RunSeconds(0.15f);
            Assert.InRange(hip.position.x - x, 1.8f, 2.01f);

            SendPlayerState(3f, 7, State(start + Vector3.right * 22f, 0f));
            Engine.RunFrame();
            Assert.Equal(x + 22f, hip.position.x, 2);

            SendPlayerState(2.5f, 7, State(start, 0f));
            Engine.RunSeconds(0.1f);
            Assert.Equal(x + 22f, hip.position.x, 2);
            Assert.Contains(m_Errors, e => e.Contains("Old"));
        }

        [Fact]
        public void ASlowUpdateThatCarriesOnlyTheViewLeavesTheRemoteCopyWhereItIs()
        {
            JoinWithAnn();
            SendPlayerState(1f, 7, State(new Vector3(10f, 5f, 0f), 0f));
            Engine.RunFrame();
            Player remote = RemotePlayer(7);
            remote.GetComponentInChildren<PlayerStaticAnimations>().EnableStaticAnims();
            float x = remote.m_hip.transform.position.x;

            Send(EventCode.PlayerMoved, w =>
            {
                w.Write(2f);
                w.Write((byte)1);
                w.Write((byte)7);
                w.Write((byte)PacketContainerFlags.PlayerRotation);
                w.Write((byte)DrivingState.Slow);
                w.Write(90f);
                w.Write((byte)0);
            });
            Engine.RunSeconds(0.2f);

            Assert.Equal(x, remote.m_hip.transform.position.x, 1);
        }

        [Fact]
        public void TheLocalPlayerTakesOnlyItsOwnDamageReportsItsHealthAndTakesTheServersWordForTheRest()
        {
            Player local = JoinWithAnn();
            SendState(GameState.Started);
            PlayerDeath death = local.m_playerDeath;

            death.TakeDamage(Vector3.up * 30f, local.m_hip.transform.position);
            Assert.Equal(100f, death.health);
            death.TakeDamage(Vector3.up * 30f, local.m_hip.transform.position, dealSelfDamage: true);
            float hurt = 100f - 30f * PlayerDeath.globalDmgMultiplier;
            Assert.Equal(hurt, death.health, 3);

            byte[] request = LocalGameServer.Taken((byte)OperationCode.RaiseEvent)
                .Where(p => (byte)p[ParameterCode.Custom] == EventTags.Client_RequestDamageEntity)
                .Select(p => (byte[])p[ParameterCode.Data])
                .Single();
            using (var reader = new BinaryReader(new MemoryStream(request)))
            {
                Assert.Equal(LocalIndex, reader.ReadByte());
                Assert.Equal(LocalIndex, reader.ReadByte());
                Assert.Equal(hurt, reader.ReadSingle(), 3);
            }

            // Ann's hit, as the server reports it: the local player, hit by 7, down to 40, no force.
            Send(EventCode.PlayerTakenDamage, w =>
            {
                w.Write(LocalIndex);
                w.Write((byte)7);
                w.Write(40f);
                w.Write((byte)0);
                w.Write(local.m_hip.transform.position.x);
                w.Write(local.m_hip.transform.position.y);
                w.Write(local.m_hip.transform.position.z);
            });

            Assert.Equal(40f, death.health);
            Assert.False(death.isDown);
            AssertNoErrors();
        }

        [Fact]
        public void ASnapshotComparedWithTheLastSentOneFlagsOnlyWhatMovedPastItsThreshold()
        {
            var sent = new PacketSnapShot(Vector3.zero, new Vector2(10f, 0f), Vector3.forward, Vector3.zero, Quaternion.identity, Vector3.zero);
            var now = new PacketSnapShot(new Vector3(0.05f, 0f, 0f), new Vector2(10.4f, 0f), Vector3.forward, new Vector3(0f, 0.09f, 0f), Quaternion.identity, Vector3.zero);
            Assert.Equal(PacketContainerFlags.Nothing, now.CompareSnapShots(sent));

            now.ChangePosition(new Vector3(0.2f, 0f, 0f));
            now.ChangeRotation(new Vector2(10.6f, 0f));
            Assert.Equal(PacketContainerFlags.PlayerPosition | PacketContainerFlags.PlayerRotation, now.CompareSnapShots(sent));

            now.ChangeDirection(Vector3.right);
            now.ChangeCarPosition(new Vector3(0f, 0.2f, 0f));
            now.ChangeCarRotation(Quaternion.Euler(0f, 1f, 0f));
            now.ChangeCarInput(Vector3.forward);
            Assert.Equal(PacketContainerFlags.All, now.CompareSnapShots(sent));
        }

        // ---- projectile sync ----

        /// <summary>A thrown projectile's copy on this client, its watcher set up as a network throw
        /// sets it up (the server's index, owned or not), and the values its script registered for.</summary>
        private static ProjectileSyncWatcher Projectile(int index, bool owned, List<object> heard)
        {
            var watcher = new GameObject("Projectile").AddComponent<ProjectileSyncWatcher>();
            Engine.RunFrame();
            watcher.Init(index, owned);
            watcher.DoStuffWithVector3Action += v => heard.Add(v);
            watcher.DoStuffWithFloatAction += f => heard.Add(f);
            return watcher;
        }

        /// <summary>Plays the server: sends each sync request the client has sent back to it as the
        /// projectile-sync event (the server relays the request's bytes as they are).</summary>
        private static void RelaySyncRequests(int from = 0)
        {
            List<byte[]> requests = Sent(SubOpCode.SendRemoveSyncEvent);
            for (int i = from; i < requests.Count; i++)
            {
                Send(EventCode.SpawnProjectileSync, w => w.Write(requests[i]));
            }
            Engine.RunFrame();
        }

        [Fact]
        public void AnOwnedProjectilesValuesGoOutToTheServerAndComeBackToItsWatcher()
        {
            JoinWithAnn();
            var heard = new List<object>();
            ProjectileSyncWatcher watcher = Projectile(40, true, heard);
            int done = 0;
            var after = new UnityEngine.Events.UnityEvent();
            after.AddListener(() => done++);
            Host.Fields.Set(watcher, "ActionEvent", after);

            watcher.CallDoStuffWithVector3(new Vector3(1f, -2f, 3.5f));
            watcher.CallDoStuffWithFloat(0.25f);
            Assert.Empty(heard);
            RelaySyncRequests();

            Assert.Equal(new object[] { new Vector3(1f, -2f, 3.5f), 0.25f }, heard);
            Assert.Equal(2, done);
            AssertNoErrors();
        }

        [Fact]
        public void OnlyTheOwnersCopyAsksTheServerAndAWatcherTheServerRemovedHearsNoMore()
        {
            JoinWithAnn();
            var heard = new List<object>();
            ProjectileSyncWatcher remoteCopy = Projectile(41, false, heard);
            ProjectileSyncWatcher owned = Projectile(42, true, heard);

            remoteCopy.CallDoStuffWithFloat(1f);
            Assert.Empty(Sent(SubOpCode.SendRemoveSyncEvent));
            remoteCopy.anyoneCanCall = true;
            remoteCopy.CallDoStuffWithFloat(2f);
            Assert.Single(Sent(SubOpCode.SendRemoveSyncEvent));

            // The owned projectile is gone: its client tells the server, which tells everyone.
            Object.Destroy(owned.gameObject);
            Engine.RunFrame();
            RelaySyncRequests();
            Assert.Equal(new object[] { 2f }, heard);
            PhotonServerHandler.instance.ClientRequestProjectileSyncEvent(42, false, new byte[] { (byte)SyncProjectileDataType.Float, 0, 0, 128, 63 }, false, true, false);
            RelaySyncRequests(2);

            Assert.Equal(new object[] { 2f }, heard);
            AssertNoErrors();
        }

        [Fact]
        public void AChatMessageTheServerThrowsFliesAheadAsARockThatSaysItWhereItLands()
        {
            JoinWithAnn();
            Send(EventCode.ChatMessageThrow, w =>
            {
                w.Write(LocalIndex);
                w.Write(0f);
                w.Write(1f);
                w.Write(0f);
                w.Write(0f);
                w.Write(0f);
                byte[] text = System.Text.Encoding.Unicode.GetBytes("hello");
                w.Write((byte)text.Length);
                w.Write(text);
            });
            Engine.RunSeconds(0.3f);
            TalkingRock rock = Object.FindObjectOfType<TalkingRock>();
            Assert.NotNull(rock);

            Engine.RunSeconds(1.5f);
            Assert.InRange(rock.transform.position.z, 3f, 20f);
            Assert.InRange(rock.transform.position.y, 0f, 0.5f);
            TABGChatPopup said = Object.FindObjectsOfType<TABGChatPopup>().Single(p => p.GetComponent<FollowTransform>().target == rock.transform);
            Assert.Equal("hello", said.GetComponentInChildren<TMPro.TMP_Text>().text);
            AssertNoErrors();
        }

        [Fact]
        public void TheServersFireSyncAnswerMovesAShotsWatcherFromItsLocalIndexToTheServersIndex()
        {
            JoinWithAnn();
            var heard = new List<object>();
            // A synced shot of the local player: its projectile's watcher under a local index until the
            // server answers with its own, registered with the handler as the shot is sent.
            var watcher = new GameObject("Projectile").AddComponent<ProjectileSyncWatcher>();
            Engine.RunFrame();
            watcher.LocalInit(-3);
            watcher.DoStuffWithFloatAction += f => heard.Add(f);
            PhotonServerHandler.instance.AddSyncWatcher(watcher);

            Send(EventCode.FireSync, w =>
            {
                w.Write(-3);
                w.Write(300);
            });
            Assert.Equal(300, watcher.WatcherIndex);
            watcher.CallDoStuffWithFloat(5f);
            PhotonServerHandler.instance.ClientRequestProjectileSyncEvent(-3, false, new byte[] { (byte)SyncProjectileDataType.Float, 0, 0, 0, 64 }, false, true, false);
            RelaySyncRequests();

            Assert.Equal(new object[] { 5f }, heard);
            AssertNoErrors();
        }

        [Fact]
        public void AChunkThatListsTheLocalPlayerAtTheWheelLeavesTheCarUnfrozen()
        {
            JoinMatch(() => { });
            m_Errors.Clear();
            Send(EventCode.ChunkSpawned, w =>
            {
                w.Write(LocalIndex);
                w.Write((byte)0);
                w.Write((ushort)0);
                w.Write((ushort)1);
                w.Write(0);
                w.Write(100f);
                w.Write(-4f);
                w.Write(1f);
                w.Write(3f);
                w.Write((byte)7);
                w.Write(LocalIndex);
                w.Write((byte)255);
            });

            Assert.False(Object.FindObjectOfType<Car>().isFrozen);
            AssertNoErrors();
        }

        [Fact]
        public void TheMovementSimulatorCopiesTheLocalBodyOffsetToItsTestPlayerAFewTimesASecond()
        {
            JoinMatch(() => { });
            Player player = Player.localPlayer;
            player.gameObject.AddComponent<SimulateMovementController>();
            Engine.RunSeconds(1f);

            Vector3 expected = player.m_hip.transform.position + new Vector3(5f, 0f, 5f);
            Assert.True(Vector3.Distance(expected, SimulateMovementController.LocalPlayer.PlayerPosition) < 0.5f, SimulateMovementController.LocalPlayer.PlayerPosition.ToString());
        }

        [Fact]
        public void AChunkListingTheCarSpawnsItWhereItSaysAndTheDriverTheServerSeatsSendsItsDriving()
        {
            JoinMatch(() => { });
            m_Errors.Clear();
            // The local player's chunk: no players or loot, the match's car 0 at (-4, 1, 3), unturned, its two seats empty.
            Send(EventCode.ChunkSpawned, w =>
            {
                w.Write(LocalIndex);
                w.Write((byte)0);
                w.Write((ushort)0);
                w.Write((ushort)1);
                w.Write(0);
                w.Write(100f);
                w.Write(-4f);
                w.Write(1f);
                w.Write(3f);
                w.Write((byte)7);
                w.Write((byte)255);
                w.Write((byte)255);
            });
            Car car = Object.FindObjectOfType<Car>();
            Assert.True(Vector3.Distance(new Vector3(-4f, 1f, 3f), car.mainRig.position) < 0.01f, car.mainRig.position.ToString());

            Send(EventCode.SeatAccept, w =>
            {
                w.Write(LocalIndex);
                w.Write(0);
                w.Write(0);
                w.Write((byte)SeatAction.GetIn);
                w.Write(-4f);
                w.Write(1f);
                w.Write(3f);
                w.Write((byte)7);
            });
            Assert.Equal(Player.localPlayer.transform, car.driverSeat.occupant);
            Input.Hold(KeyCode.W);
            Engine.RunSeconds(1f);
            Input.Release(KeyCode.W);

            // Ten updates a second, as on foot.
            Assert.InRange(Sent(CustomSubOpCodes.CarUpdate).Count, 9, 11);
            using (var reader = new BinaryReader(new MemoryStream(Sent(CustomSubOpCodes.CarUpdate).Last())))
            {
                Assert.Equal(LocalIndex, reader.ReadByte());
                Assert.Equal(-4f, reader.ReadSingle(), 1);
                reader.ReadSingle();
                Assert.True(reader.ReadSingle() > 5f);
            }
            AssertNoErrors();
        }
    }
}
