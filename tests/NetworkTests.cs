// Matchmaking and the match's events: the menu's connector and its client go through the client
// library and the in-process game-server stand-ins from connect to a joined (or created) room and the
// loaded game scene, where the server handler takes the server's events. Then the protocol's own rules:
// the packing of directions and rotations, and bit flags.
using System.IO;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;
using Landfall.Network;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class NetworkTests : MatchTest
    {
        [Fact]
        public void TheMenuJoinsTheFullestMatchingRoomAndLoadsItsScene()
        {
            // Only "half" and "fullest" match solo Battle Royale, because "squads" has another
            // match mode and "brawl" another game mode. Of those two, "fullest" holds more players
            // (40 against 25), so the assertions below expect it.
            LocalGameServer.OpenRoom("squads", RoomProperties(MatchMode.SQUAD, GameMode.BattleRoyale), 45);
            LocalGameServer.OpenRoom("half", RoomProperties(MatchMode.SOLO, GameMode.BattleRoyale), 25);
            LocalGameServer.OpenRoom("fullest", RoomProperties(MatchMode.SOLO, GameMode.BattleRoyale), 40);
            LocalGameServer.OpenRoom("brawl", RoomProperties(MatchMode.SOLO, GameMode.Brawl), 48);
            ConnectFromTheMenu();

            Click("Ready");
            Click("BattleRoyale");
            Engine.RunFrame();
            Engine.RunFrame();

            Assert.Equal("BattleRoyale", SceneManager.GetActiveScene().name);
            Assert.Equal("fullest", PhotonServerConnector.Client.CurrentRoom.Name);
            // Joining adds this client to the 40 already in "fullest", giving 41. The expected
            // player and group index, 40, equals the count before the join.
            Assert.Equal(41, LocalGameServer.PlayersIn("fullest"));
            Assert.Equal(40, PhotonServerConnector.PlayerIndex);
            Assert.Equal(40, PhotonServerConnector.GroupIndex);
        }

        [Fact]
        public void WithNoRoomTheMenuCreatesOneAndTheMatchTakesTheServersEvents()
        {
            // No room is opened here, so the menu has to create one. Its custom properties must
            // carry the game and match modes as bytes, and only this player may be in it.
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

            // SendState takes a writer for the state's payload; here CountDown carries one float,
            // 20.
            SendState(GameState.CountDown, w => w.Write(20f));

            Assert.Equal(GameState.CountDown, ClientGameHandler.CurrentGameState);
        }

        [Fact]
        public void APlayerJoiningInACarWithAWeaponHoldsItAndIsNotTakenForADeveloper()
        {
            PhotonServerHandler handler = JoinMatch(() => { });
            // The PlayerJoined payload, keyed with ClientActions.SwedishDataKey, is written field
            // by field: two bytes of 7, two strings, an int 0, a bool and the loot prefab. Player
            // 7 must then hold the rifle, not be flagged as a developer and have colour index 0.
            Send(TABGPhoton.Common.EventCode.PlayerJoined, ClientActions.SwedishDataKey, w =>
            {
                w.Write((byte)7);
                w.Write((byte)7);
                w.Write("Ann");
                w.Write("other-7");
                w.Write(0);
                w.Write(true);
                w.Write(Host.LootPrefabs.Rifle);
            });

            TABGPlayerClient ann = handler.GetPlayer(7);
            Assert.Equal(Host.LootPrefabs.Rifle, ann.WeaponType);
            Assert.False(ann.IsDev);
            Assert.Equal(0, ann.ColourIndex);
        }

        [Fact]
        public void ATeammatesMarkerShowsInTheWorldAndOnTheMapUntilItIsRemoved()
        {
            JoinMatch(() => { });
            OtherPlayerJoins(7, LocalIndex, "Bob");
            // The world marker and the map pin are both picked by Bob's team index, so one index
            // selects both.
            byte mate = PhotonServerHandler.instance.GetPlayer(7).PlayerTeamIndex;
            Marker marker = MarkerHandler.Instance.markers[mate];
            Transform pin = InventoryUI.instance.GetComponentInChildren<MapHandler>().markerBalls[mate];

            // An Add event carries player byte 7, the action byte and six floats. The first three
            // (10, 0, 20) must come back as the position of the marker's first child, with Bob's
            // name on its label.
            Send(TABGPhoton.Common.EventCode.MarkerReceived, w =>
            {
                w.Write((byte)7);
                w.Write((byte)MarkerActionType.Add);
                foreach (float f in new[] { 10f, 0f, 20f, 0f, 1f, 0f }) w.Write(f);
            });
            Assert.True(marker.markerObject.gameObject.activeSelf);
            Assert.Equal(new Vector3(10f, 0f, 20f), marker.markerObject.GetChild(0).position);
            Assert.Equal("Bob", marker.markerObject.GetComponentInChildren<TMPro.TextMeshPro>().text);
            Assert.True(pin.gameObject.activeSelf);

            // A Remove event carries only the player and action bytes, and must hide both the
            // world marker and the pin.
            Send(TABGPhoton.Common.EventCode.MarkerReceived, w =>
            {
                w.Write((byte)7);
                w.Write((byte)MarkerActionType.Remove);
            });
            Assert.False(marker.markerObject.gameObject.activeSelf);
            Assert.False(pin.gameObject.activeSelf);
        }

        [Fact]
        public void OutsideARingAwayFromTheOriginTheClientReportsItsRingDeathOnceTheRingsTimeIsOut()
        {
            JoinMatch(() => { });
            // The third ring, 100 m across, 360 m from the player at the origin; it shrinks to it and its time runs out.
            Send(TABGPhoton.Common.EventCode.OnRingUpdate, w =>
            {
                w.Write((byte)1);
                w.Write((byte)2);
                foreach (float f in new[] { 300f, 0f, -200f, 100f }) w.Write(f);
            });
            Send(TABGPhoton.Common.EventCode.OnRingUpdate, w => w.Write((byte)2));
            Send(TABGPhoton.Common.EventCode.OnRingUpdate, w => { w.Write((byte)0); w.Write(200f); });

            Engine.RunSeconds(6f);

            // Among the EVENT operations the server took, a ring death is the one with byte 180
            // under key 19. Exactly one must exist, and its key 18 must hold an array with just
            // the local index.
            var deaths = LocalGameServer.Taken((byte)TABGPhoton.Common.OperationCode.EVENT).FindAll(p => p[19] is byte tag && tag == 180);
            Assert.Equal(new[] { LocalIndex }, (byte[])Assert.Single(deaths)[18]);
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
                // Matching the stream position to the array length shows the reader used exactly
                // the packed bytes: one in the short form, seven in the long form.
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
            // Zero is checked again with exact equality, so it must come back as zero and not
            // merely near it.
            Assert.Equal(Vector3.zero, NetworkOptimizationHelper.ConstructDirection(NetworkOptimizationHelper.OptimizeDirection(Vector3.zero)));
        }

        /// <summary>
        /// NextDouble's range of [0, 1) is mapped to [-180, 180) degrees.
        /// </summary>
        private static float Angle(System.Random random) => (float)(random.NextDouble() * 360.0 - 180.0);

        [Fact]
        public void RotationsSurviveThePackingToSevenBytes()
        {
            // Seed 5 makes the 200 rotations the same on every run, so a failing case repeats.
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
            // The half turn about y is written as (0, -1, 0, 0) and compared by angle, because it
            // and Euler(0, 180, 0) are the same rotation even where their signs differ.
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
            // Setting bit 0 twice leaves it set, so the result is 0b1000_0001 (129), and the loop
            // checks that bits 1 to 6 stay clear.
            flags = flags.SetBit(0).SetBit(7).SetBit(0);

            Assert.Equal(0b1000_0001, flags);
            Assert.True(flags.IsBitSet(0));
            Assert.True(flags.IsBitSet(7));
            for (int bit = 1; bit < 7; bit++) Assert.False(flags.IsBitSet(bit));
        }
    }
}
