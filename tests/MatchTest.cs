// Test helper: the menu the start builds connected, through the client library, to the in-process
// game-server stand-in; a match joined from it, the test's parts added to its scene, the local player
// spawned from the server's world state, the server's further events sent to it and the requests it sent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ExitGames.Client.Photon;
using Host;
using Landfall.Network;
using TABGPhoton.Common;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public abstract class MatchTest : EngineTest
    {
        protected MatchTest()
        {
            UseBackendSettings();
            PhotonServerConnector.SetPlayfabID(string.Empty);
        }

        protected static void Click(string name)
        {
            GameObject.Find(name).GetComponent<Button>().onClick.Invoke();
        }

        protected static Hashtable RoomProperties(MatchMode matchMode, GameMode gameMode)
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
        protected static void ConnectFromTheMenu()
        {
            Scenes.Register();
            SceneManager.LoadScene(0);
            for (int i = 0; i < 600 && GameObject.Find("RegionStatus").GetComponent<TMP_Text>().text != "CONNECTED TO REGION"; i++)
            {
                Engine.RunFrame();
            }
            Assert.Equal("CONNECTED TO REGION", GameObject.Find("RegionStatus").GetComponent<TMP_Text>().text);
        }

        /// <summary>The player index and group the server gives the local player: the room it joins already
        /// holds that many players.</summary>
        protected const byte LocalIndex = 3;

        /// <summary>Joins a solo room of other players of the mode (battle royale unless named) from the menu the
        /// start builds, adds the test's parts (addToScene) to the match scene it loads, and runs the frames in
        /// which the server's answer to the match's world-state request spawns the local player.</summary>
        protected static PhotonServerHandler JoinMatch(Action addToScene, GameMode mode = GameMode.BattleRoyale)
        {
            LocalGameServer.OpenRoom("match", RoomProperties(MatchMode.SOLO, mode), LocalIndex);
            ConnectFromTheMenu();
            Click("Ready");
            Click(mode.ToString());
            Engine.RunFrame();
            Engine.RunFrame();
            Assert.NotEqual(Scenes.MainMenu, SceneManager.GetActiveScene().name);
            addToScene();
            Engine.RunFrame();
            Engine.RunFrame();
            Assert.NotNull(PhotonServerHandler.instance.LocalPlayer);
            return PhotonServerHandler.instance;
        }

        /// <summary>The packed bytes of every game request of that kind the client has sent so far.</summary>
        protected static List<byte[]> Sent(byte subOpCode)
        {
            return LocalGameServer.Taken((byte)OperationCode.RPCCall)
                .Where(p => (byte)p[ParameterCode.SubOpCode] == subOpCode)
                .Select(p => (byte[])p[ParameterCode.Data])
                .ToList();
        }

        /// <summary>Sends the server's event with its payload (written by write) and runs a frame.</summary>
        protected static void Send(EventCode code, Action<BinaryWriter> write) => Send(code, 17, write);

        /// <summary>The same, with the payload under another key (the bomb events read theirs under Data).</summary>
        protected static void Send(EventCode code, byte key, Action<BinaryWriter> write)
        {
            var payload = new MemoryStream();
            using (var writer = new BinaryWriter(payload))
            {
                write(writer);
            }
            LocalGameServer.SendEvent((byte)code, new Dictionary<byte, object> { { key, payload.ToArray() } });
            Engine.RunFrame();
        }

        protected static void SendState(GameState state, Action<BinaryWriter> write = null)
        {
            Send(EventCode.GameStateChanged, w =>
            {
                w.Write((byte)state);
                write?.Invoke(w);
            });
        }

        /// <summary>The server's update that puts the other player (index) on foot at the position,
        /// looking along z.</summary>
        protected static void PlayerStandsAt(byte index, Vector3 position)
        {
            Send(EventCode.PlayerMoved, w =>
            {
                w.Write(1f);
                w.Write((byte)1);
                w.Write(index);
                w.Write((byte)PacketContainerFlags.All);
                w.Write((byte)DrivingState.None);
                w.Write(position.x);
                w.Write(position.y);
                w.Write(position.z);
                w.Write(0f);
                w.Write(0f);
                w.Write(false);
                w.Write(new byte[] { 127, 127, 127, 0, 0 });
            });
        }

        /// <summary>Another player joining the match after the local one.</summary>
        protected static void OtherPlayerJoins(byte index, byte group, string name)
        {
            Send(EventCode.PlayerJoined, ClientActions.SwedishDataKey, w =>
            {
                w.Write(index);
                w.Write(group);
                w.Write(name);
                w.Write("other-" + index);
                w.Write(0);
                w.Write(false);
            });
        }
    }
}
