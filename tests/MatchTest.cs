// Test helper: a match joined from the menu the start builds, through the client library and the
// in-process game-server stand-in (as NetworkTests does), the test's parts added to its scene, and the
// server's events sent to it.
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

        /// <summary>Joins a solo battle-royale room of other players from the menu the start builds, then
        /// adds the test's parts (addToScene) to the match scene it loads.</summary>
        protected static PhotonServerHandler JoinMatch(Action addToScene)
        {
            LocalGameServer.OpenRoom("match", new Hashtable
            {
                [TABGKeys.MATCHMODE_KEY] = (byte)MatchMode.SOLO,
                [TABGKeys.GAMEMODE_KEY] = (byte)GameMode.BattleRoyale,
                [TABGKeys.PLAYER_COUNT_KEY] = 50
            }, 10);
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

        /// <summary>The server's answer to the match's world-state request: the local player (at that index
        /// and group, at the spawn point, alive on foot with full health), no other players, loot or
        /// vehicles, no rings, endless lives, the kills to win, and the game state.</summary>
        protected static Player JoinAsLocalPlayer(byte index, byte group, Vector3 spawn, GameState state = GameState.WaitingForPlayers, ushort killsToWin = 10)
        {
            // The ring prefab the handler spawns from the answer's ring settings (the start's match scene has none).
            Engine.BuildingAssets = true;
            GameObject ring = WorldTests.Ring(new[] { 4000f, 2000f }, new[] { 1f, 1f }, 10f).gameObject;
            Engine.BuildingAssets = false;
            Host.Fields.Set(PhotonServerHandler.instance, "m_TheRing", ring);
            LocalGameServer.SendEvent((byte)EventCode.PlayerJoined, new Dictionary<byte, object> { { ClientActions.SwedishDataKey, Payload(w =>
            {
                w.Write(index);
                w.Write(group);
                w.Write("Tester");
                w.Write(PhotonServerConnector.Client.UserId);
                w.Write(false);
                w.Write(spawn.x);
                w.Write(spawn.y);
                w.Write(spawn.z);
                w.Write(0f);
                w.Write(false);
                w.Write(false);
                w.Write(100f);
                w.Write(false);
                w.Write((byte)0);
                w.Write(0);
                w.Write(0);
                w.Write(0.5f);
                w.Write(0f);
                w.Write(0f);
                w.Write((byte)0);
                w.Write(int.MaxValue);
                w.Write(killsToWin);
                w.Write((byte)state);
            }) } });
            Engine.RunFrame();
            Engine.RunFrame();
            return Player.localPlayer;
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

        private static byte[] Payload(Action<BinaryWriter> write)
        {
            var payload = new MemoryStream();
            using (var writer = new BinaryWriter(payload))
            {
                write(writer);
            }
            return payload.ToArray();
        }
    }
}
