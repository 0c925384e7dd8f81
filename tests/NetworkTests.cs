// J05 matchmaking and the match's events: the menu's connector and its client go through the client
// library and the in-process game-server stand-ins from connect to a joined (or created) room and the
// loaded game scene, where the server handler takes the server's events. Then the protocol's own rules:
// the packing of directions and rotations, and bit flags.
using System;
using System.Collections.Generic;
using System.IO;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;
using Host;
using Landfall.Network;
using PlayFab;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class NetworkTests : EngineTest
    {
        private const string Settings = @"{
  ""Steam"": { ""SteamId"": 76561197960265729, ""PersonaName"": ""Tester"" },
  ""PlayFab"": { ""TitleId"": ""TEST"", ""PlayFabId"": ""00000000000000F1"", ""TitleData"": { ""SERVER_IP_TEST"": ""Test=127.0.0.1"" } }
}";

        private readonly string m_PreviousSettingsPath;

        public NetworkTests()
        {
            m_PreviousSettingsPath = PlayFabSettings.LocalSettingsPath;
            PlayFabSettings.LocalSettingsPath = Path.Combine(DataFolder, "backend-settings.json");
            Directory.CreateDirectory(DataFolder);
            File.WriteAllText(PlayFabSettings.LocalSettingsPath, Settings);
            PhotonServerConnector.SetPlayfabID(string.Empty);
            LocalGameServer.Reset();
        }

        public override void Dispose()
        {
            PhotonServerConnector.GoOffline();
            LocalGameServer.Reset();
            PlayFabSettings.LocalSettingsPath = m_PreviousSettingsPath;
            base.Dispose();
        }

        private static void Click(string name)
        {
            GameObject.Find(name).GetComponent<Button>().onClick.Invoke();
        }

        private static Hashtable RoomProperties(MatchMode matchMode, GameMode gameMode)
        {
            return new Hashtable
            {
                [TABGKeys.MATCHMODE_KEY] = (byte)matchMode,
                [TABGKeys.GAMEMODE_KEY] = (byte)gameMode,
                [TABGKeys.PLAYER_COUNT_KEY] = 50
            };
        }

        /// <summary>Loads the menu the start builds and runs frames until its client has joined the
        /// lobby of the region.</summary>
        private static void ConnectFromTheMenu()
        {
            Scenes.Register();
            SceneManager.LoadScene(0);
            for (int i = 0; i < 600 && GameObject.Find("RegionStatus").GetComponent<TMP_Text>().text != "CONNECTED TO REGION"; i++)
            {
                Engine.RunFrame();
            }
            Assert.Equal("CONNECTED TO REGION", GameObject.Find("RegionStatus").GetComponent<TMP_Text>().text);
        }

        [Fact]
        public void TheMenuJoinsTheFullestMatchingRoomAndLoadsItsScene()
        {
            LocalGameServer.OpenRoom("squads", RoomProperties(MatchMode.SQUAD, GameMode.BattleRoyale), 45);
            LocalGameServer.OpenRoom("half", RoomProperties(MatchMode.SOLO, GameMode.BattleRoyale), 25);
            LocalGameServer.OpenRoom("fullest", RoomProperties(MatchMode.SOLO, GameMode.BattleRoyale), 40);
            LocalGameServer.OpenRoom("brawl", RoomProperties(MatchMode.SOLO, GameMode.Brawl), 48);
            ConnectFromTheMenu();

            Click("Ready");
            Click("BattleRoyale");
            Engine.RunFrame();

            Assert.Equal("BattleRoyale", SceneManager.GetActiveScene().name);
            Assert.Equal("fullest", PhotonServerConnector.Client.CurrentRoom.Name);
            Assert.Equal(41, LocalGameServer.PlayersIn("fullest"));
            Assert.Equal(40, PhotonServerConnector.PlayerIndex);
            Assert.Equal(40, PhotonServerConnector.GroupIndex);
        }

        [Fact]
        public void WithNoRoomTheMenuCreatesOneAndTheMatchTakesTheServersEvents()
        {
            ConnectFromTheMenu();

            Click("Ready");
            Click("BattleRoyale");
            Engine.RunSeconds(12f);

            Assert.Equal("BattleRoyale", SceneManager.GetActiveScene().name);
            Room room = PhotonServerConnector.Client.CurrentRoom;
            Assert.Equal((byte)GameMode.BattleRoyale, room.CustomProperties[TABGKeys.GAMEMODE_KEY]);
            Assert.Equal((byte)MatchMode.SOLO, room.CustomProperties[TABGKeys.MATCHMODE_KEY]);
            Assert.Equal(1, LocalGameServer.PlayersIn(room.Name));
            Assert.Equal(GameMode.BattleRoyale, PhotonServerHandler.instance.CurrentGameMode);

            var countDown = new MemoryStream();
            using (var writer = new BinaryWriter(countDown))
            {
                writer.Write((byte)GameState.CountDown);
                writer.Write(20f);
            }
            LocalGameServer.SendEvent((byte)TABGPhoton.Common.EventCode.GameStateChanged, new Dictionary<byte, object> { { 17, countDown.ToArray() } });
            Engine.RunFrame();

            Assert.Equal(GameState.CountDown, ClientGameHandler.CurrentGameState);
        }

        /// <summary>Reads a rotation the way the match handlers do: one byte, six more when it is below 4.</summary>
        private static Quaternion ReadRotation(byte[] packed)
        {
            using (var reader = new BinaryReader(new MemoryStream(packed)))
            {
                byte first = reader.ReadByte();
                Quaternion rotation = first >= 4
                    ? NetworkOptimizationHelper.ConstructQuaternion(first)
                    : NetworkOptimizationHelper.ConstructQuaternion(first, reader.ReadBytes(6));
                Assert.Equal(packed.Length, reader.BaseStream.Position);
                return rotation;
            }
        }

        [Fact]
        public void DirectionsSurviveThePackingToThreeBytes()
        {
            foreach (Vector3 direction in new[] { Vector3.zero, new Vector3(1f, -1f, 0.5f), new Vector3(-0.3f, 0.77f, -0.01f) })
            {
                byte[] packed = NetworkOptimizationHelper.OptimizeDirection(direction);
                Vector3 read = NetworkOptimizationHelper.ConstructDirection(packed);

                Assert.Equal(3, packed.Length);
                Assert.True(Vector3.Distance(direction, read) < 0.01f, $"{direction} came back as {read}");
            }
            Assert.Equal(Vector3.zero, NetworkOptimizationHelper.ConstructDirection(NetworkOptimizationHelper.OptimizeDirection(Vector3.zero)));
        }

        private static float Angle(System.Random random) => (float)(random.NextDouble() * 360.0 - 180.0);

        [Fact]
        public void RotationsSurviveThePackingToSevenBytes()
        {
            var random = new System.Random(5);
            for (int i = 0; i < 200; i++)
            {
                Quaternion rotation = Quaternion.Euler(Angle(random), Angle(random), Angle(random));
                byte[] packed = NetworkOptimizationHelper.OptimizeQuaternion(rotation);
                Quaternion read = ReadRotation(packed);

                Assert.Equal(7, packed.Length);
                Assert.True(Quaternion.Angle(rotation, read) < 0.05f, $"{rotation} came back as {read}");
            }
        }

        [Fact]
        public void AnAxisRotationPacksToOneByte()
        {
            byte[] identity = NetworkOptimizationHelper.OptimizeQuaternion(Quaternion.identity);
            byte[] halfTurn = NetworkOptimizationHelper.OptimizeQuaternion(new Quaternion(0f, -1f, 0f, 0f));

            Assert.Single(identity);
            Assert.Single(halfTurn);
            Assert.Equal(Quaternion.identity, ReadRotation(identity));
            Assert.True(Quaternion.Angle(Quaternion.Euler(0f, 180f, 0f), ReadRotation(halfTurn)) < 1e-3f);
        }

        [Fact]
        public void BitFlagsSetAndReadOneBitEach()
        {
            byte flags = 0;
            flags = flags.SetBit(0).SetBit(7).SetBit(0);

            Assert.Equal(0b1000_0001, flags);
            Assert.True(flags.IsBitSet(0));
            Assert.True(flags.IsBitSet(7));
            for (int bit = 1; bit < 7; bit++) Assert.False(flags.IsBitSet(bit));
        }
    }
}
