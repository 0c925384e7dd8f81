// Test helper: a match joined from the menu through the client library and the in-process game-server
// stand-in (as NetworkTests does), whose scene the test adds to, and the server's events sent to it.
using System;
using System.Collections.Generic;
using System.IO;
using ExitGames.Client.Photon;
using Landfall.Network;
using PlayFab;
using TABGPhoton.Common;
using UnityEngine;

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
            LocalGameServer.Reset();
        }

        public override void Dispose()
        {
            PhotonServerConnector.GoOffline();
            LocalGameServer.Reset();
            PlayFabSettings.LocalSettingsPath = m_PreviousSettingsPath;
            base.Dispose();
        }

        /// <summary>Joins a solo battle-royale room of other players from the menu; the match scene holds the
        /// server handler and what buildScene adds.</summary>
        protected static PhotonServerHandler JoinMatch(Action buildScene)
        {
            LocalGameServer.OpenRoom("match", NetworkTests.RoomProperties(MatchMode.SOLO, GameMode.BattleRoyale), 10);
            NetworkTests.ConnectFromTheMenu(() =>
            {
                NetworkTests.BuildMatch();
                buildScene();
            });
            NetworkTests.Click("Start");
            NetworkTests.Click("BattleRoyale");
            Engine.RunFrame();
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
    }
}
