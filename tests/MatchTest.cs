// Test helper: a match joined from the menu the start builds, through the client library and the
// in-process game-server stand-in (as NetworkTests does), the test's parts added to its scene, the local
// player spawned from the server's world state, and the server's further events sent to it.
using System;
using System.Collections.Generic;
using System.IO;
using ExitGames.Client.Photon;
using Host;
using Landfall.Network;
using PlayFab;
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
        private const string Settings = @"{
  ""Steam"": { ""SteamId"": 76561197960265729, ""PersonaName"": ""Tester"" },
  ""PlayFab"": { ""TitleId"": ""TEST"", ""PlayFabId"": ""00000000000000F1"", ""TitleData"": { ""SERVER_IP_TEST"": ""Test=127.0.0.1"" } }
}";

        private readonly string m_PreviousSettingsPath;

        protected MatchTest()
        {
            m_PreviousSettingsPath = PlayFabSettings.LocalSettingsPath;
            PlayFabSettings.LocalSettingsPath = Path.Combine(DataFolder, "backend-settings.json");
            Directory.CreateDirectory(DataFolder);
            File.WriteAllText(PlayFabSettings.LocalSettingsPath, Settings);
            PhotonServerConnector.SetPlayfabID(string.Empty);
            PhotonServerConnector.GoOffline();
            LocalGameServer.Reset();
        }

        public override void Dispose()
        {
            PhotonServerConnector.GoOffline();
            LocalGameServer.Reset();
            PlayFabSettings.LocalSettingsPath = m_PreviousSettingsPath;
            base.Dispose();
        }

        /// <summary>The player index and group the server gives the local player: the room it joins already
        /// holds that many players.</summary>
        protected const byte LocalIndex = 3;

        /// <summary>Joins a solo battle-royale room of other players from the menu the start builds, adds the
        /// test's parts (addToScene) to the match scene it loads, and runs the frames in which the server's
        /// answer to the match's world-state request spawns the local player.</summary>
        protected static PhotonServerHandler JoinMatch(Action addToScene)
        {
            LocalGameServer.OpenRoom("match", new Hashtable
            {
                [TABGKeys.MATCHMODE_KEY] = (byte)MatchMode.SOLO,
                [TABGKeys.GAMEMODE_KEY] = (byte)GameMode.BattleRoyale,
                [TABGKeys.PLAYER_COUNT_KEY] = 50
            }, LocalIndex);
            Scenes.Register();
            SceneManager.LoadScene(0);
            for (int i = 0; i < 600 && GameObject.Find("RegionStatus").GetComponent<TMP_Text>().text != "CONNECTED TO REGION"; i++)
            {
                Engine.RunFrame();
            }
            GameObject.Find("Ready").GetComponent<Button>().onClick.Invoke();
            GameObject.Find("BattleRoyale").GetComponent<Button>().onClick.Invoke();
            Engine.RunFrame();
            Assert.Equal(MatchScenes.BattleRoyale, SceneManager.GetActiveScene().name);
            addToScene();
            Engine.RunFrame();
            Engine.RunFrame();
            Assert.NotNull(PhotonServerHandler.instance.LocalPlayer);
            return PhotonServerHandler.instance;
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
