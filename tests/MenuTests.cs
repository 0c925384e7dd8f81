// The menu's parts through the start, as a user types them: navigation, options, profile,
// the game-mode buttons, rejoin, players online and waiting text, squad lobby, stock
// market, anti-cheat, the catchphrase picked. (The dialogs, the room choice and the saved loadout have their tests
// in UiTests, NetworkTests and CustomisationTests.) A restart starts as a new process would
// (EngineTest.NewProcess).
using System.IO;
using System.Linq;
using ExitGames.Client.Photon;
using Landfall.Network;
using PlayFab;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test starts the host program, feeds it a script of commands (click, wait, type, set, a
    /// key name) and checks the scenes, interface text and local server that follow. A later Run
    /// call continues the same session, so only the first script of a run needs PastTheIntro.
    /// </summary>
    public class MenuTests : EngineTest
    {
        /// <summary>Skips the intro and dismisses the test-version notice once signed in and connected.</summary>
        private const string PastTheIntro = "Escape\nwait 30\nclick OK\n";

        /// <summary>
        /// Rooms and data files meant for the start are set up before this call, so the start
        /// already sees them.
        /// </summary>
        private void Start()
        {
            Host.Program.Start(DataFolder);
        }

        /// <summary>
        /// The tests here call Engine.Shutdown after the first run's Quit and before this, so the
        /// second run reads only what the first one saved.
        /// </summary>
        private void Restart()
        {
            NewProcess();
            Start();
        }

        /// <summary>
        /// Returns everything the host wrote while running the script, which a test can search. For
        /// example, OptionsOpen… checks that "nothing to click" is absent to prove the Back button
        /// was found.
        /// </summary>
        private static string Run(string script)
        {
            var output = new StringWriter();
            Host.Program.Run(new StringReader(script), output);
            return output.ToString();
        }

        /// <summary>
        /// Compares exact names over the objects that FindObjectsOfType returns, which are only
        /// active ones. A hidden panel therefore reads as null, and Text or RowValue called on a
        /// missing name throws.
        /// </summary>
        private static GameObject Find(string name) => UnityEngine.Object.FindObjectsOfType<Transform>().FirstOrDefault(t => t.name == name)?.gameObject;

        private static string Text(string name) => Find(name).GetComponent<TMP_Text>().text;

        /// <summary>
        /// An options row shows its current value in a child named Value.
        /// </summary>
        private static string RowValue(string row) => Find(row).transform.Find("Value").GetComponent<TMP_Text>().text;

        [Fact]
        public void OptionsOpenInPlaceOfTheMainScreenAndBackReturnsToIt()
        {
            Start();
            Run(PastTheIntro + "click Options\nwait 1\n");

            Assert.Equal(MenuState.TABGMenuState.Options, MenuState.CurrentMenuState);
            Assert.NotNull(Find("OptionsPanel"));
            Assert.Null(Find("MainPanel"));
            Assert.True(Cursor.visible);

            // Back must be clickable from the options panel, and the main panel must come back in
            // its place.
            Assert.DoesNotContain("nothing to click", Run("click Back\nwait 1\n"));
            Assert.Equal(MenuState.TABGMenuState.Main, MenuState.CurrentMenuState);
            Assert.Null(Find("OptionsPanel"));
            Assert.NotNull(Find("MainPanel"));
        }

        [Fact]
        public void AChangedSettingIsAppliedAndStillThereAfterARestart()
        {
            Start();
            // One step right on the shadow row, a wait for it to apply, then Back and Quit so the
            // setting is stored before shutdown.
            Run(PastTheIntro + "click Options\nwait 1\nclick Item_ShadowQuality/Right\nwait 2\nclick Back\nclick Quit\n");
            Assert.Equal(ShadowResolution.Medium, QualitySettings.shadowResolution);
            Engine.Shutdown();

            Restart();
            // The stored level is applied by the start itself, before any script runs, and its
            // cascade count comes back with it.
            Assert.Equal(ShadowResolution.Medium, QualitySettings.shadowResolution);
            Assert.Equal(2, QualitySettings.shadowCascades);
            Run(PastTheIntro + "click Options\nwait 2\n");
            Assert.Equal("MEDIUM", RowValue("Item_ShadowQuality"));
        }

        [Fact]
        public void TheProfileSignsInShowsTheLevelAndUnlocksOnlyTheColoursOfThatLevel()
        {
            Start();
            Run(PastTheIntro + "click Colours\n");

            Assert.True(PlayFabClientAPI.IsClientLoggedIn());
            // The sign-in runs against the local services, so the ID and the message of the day
            // are fixed values.
            Assert.Equal("0000000000000001", PhotonServerConnector.PlayFabID);
            Assert.Equal("Player", Text("PlayerName"));
            Assert.Equal("LVL.1", Text("Level"));
            Assert.Equal("Every service of this build runs on this machine.", Text("MOTD"));
            // At level 1 only Colour0 can be picked. Colour1 and Colour3 stay locked, and Colour2
            // is not checked.
            Assert.True(Find("Colour0").GetComponent<Button>().interactable);
            Assert.False(Find("Colour1").GetComponent<Button>().interactable);
            Assert.False(Find("Colour3").GetComponent<Button>().interactable);
        }

        [Fact]
        public void TheSquadLobbyOpensOnConnectWithTheLocalPlayerReady()
        {
            Start();
            Run(PastTheIntro);

            Assert.Equal("CONNECTED TO REGION", Text("RegionStatus"));
            // Alone in the squad lobby, the local player is member 0, listed under the client's
            // user ID, and there is no LeaveGroup button.
            Assert.Contains("Member: 0 : Player Key: " + PhotonServerConnector.Client.UserId, Text("PlayersInLobby"));
            Assert.True(Find("Ready").GetComponent<Button>().interactable);
            Assert.Null(Find("LeaveGroup"));
        }

        [Fact]
        public void AStockIsBoughtAndSoldOnItsPage()
        {
            Start();
            // The first run creates a stock and quits. The second run finds it in the list by its
            // ID and opens its page.
            Run(PastTheIntro + "click Stocks\nwait 5\nclick NewStock\nwait 10\nclick Quit\n");
            Engine.Shutdown();

            Restart();
            Run(PastTheIntro + "click Stocks\nwait 5\nclick 00000000000000A1\nclick ViewStock\nwait 5\n");
            Assert.Equal("Example Trader", Text("StockName"));
            Assert.Equal("Owners\n4", Text("Owners"));

            // Buying 2 and then selling 3 takes the owner count shown on the page from 4 to 3.
            Run("type Count 2\nclick Buy\nwait 5\n");
            Assert.NotNull(Find("Portfolio"));
            Run("click 00000000000000A1\nclick ViewStock\nwait 5\ntype Count 3\nclick Sell\nwait 5\nclick 00000000000000A1\nclick ViewStock\nwait 5\n");
            Assert.Equal("Owners\n3", Text("Owners"));
        }

        [Fact]
        public void TheBrawlBombAndDeceptionButtonsEachJoinARoomOfTheirModeAndLoadItsMatch()
        {
            // Each mode runs in a fresh process against its own room that already holds five
            // players, so a join makes six.
            foreach ((GameMode mode, string scene) in new[] { (GameMode.Brawl, "Brawl_Arena"), (GameMode.Bomb, "TABG_CS"), (GameMode.Deception, "Deception_Network") })
            {
                NewProcess();
                LocalGameServer.OpenRoom("Match", new Hashtable { { TABGKeys.MATCHMODE_KEY, (byte)MatchMode.SOLO }, { TABGKeys.GAMEMODE_KEY, (byte)mode }, { TABGKeys.PLAYER_COUNT_KEY, 50 } }, 5);
                Start();
                Run(PastTheIntro + "click Ready\nclick " + mode + "\nwait 3\n");

                Assert.Equal(scene, SceneManager.GetActiveScene().name);
                Assert.Equal(6, LocalGameServer.PlayersIn("Match"));
                Assert.NotNull(PhotonServerHandler.instance.LocalPlayer);
            }
        }

        private static Hashtable BattleRoyaleRoom() => new Hashtable { { TABGKeys.MATCHMODE_KEY, (byte)MatchMode.SOLO }, { TABGKeys.GAMEMODE_KEY, (byte)GameMode.BattleRoyale }, { TABGKeys.PLAYER_COUNT_KEY, 50 } };

        [Fact]
        public void AcceptingTheRejoinNoticeOnceConnectedJoinsTheStillOpenRoom()
        {
            // PlayerPrefs.Save stores LastRoom before the start reads it. That is what makes the
            // start show the rejoin notice this script accepts.
            LocalGameServer.OpenRoom("Match", BattleRoyaleRoom(), 5);
            PhotonServerConnector.LastRoom = "Match";
            PlayerPrefs.Save();
            Start();
            Run(PastTheIntro + "click Accept\nwait 3\n");

            Assert.Equal(Host.MatchScenes.BattleRoyale, SceneManager.GetActiveScene().name);
            Assert.Equal("Match", PhotonServerConnector.Client.CurrentRoom.Name);
            Assert.Equal(6, LocalGameServer.PlayersIn("Match"));
        }

        [Fact]
        public void ARegionChosenAfterTheMenuReloadsIsConnectedToOnce()
        {
            // A second region on the same address gives the region setting something else to
            // switch to.
            UseBackendSettings(BackendSettings.Replace("Test=127.0.0.1", "Test=127.0.0.1,Other=127.0.0.1"));
            Start();
            Run(PastTheIntro + "click ReloadMenu\nwait 30\n");
            int attempts = 0;
            // The handler is installed after the reload, so only connection attempts caused by the
            // region change are counted, and exactly one is expected.
            Debug.LogHandler = (type, message) => attempts += message == "Making a connection attempt!" ? 1 : 0;

            Run("set Region Other\nwait 5\n");

            Assert.Equal(1, attempts);
        }

        [Fact]
        public void TheRegionStatusCountsThePlayersOfEveryListedRoom()
        {
            LocalGameServer.OpenRoom("First", BattleRoyaleRoom(), 5);
            Start();
            Run(PastTheIntro);
            // The second room opens after the client is connected. One more frame lets the listing
            // catch up, giving 5 + 12 = 17 players.
            LocalGameServer.OpenRoom("Second", BattleRoyaleRoom(), 12);
            Run("wait 1\n");

            Assert.Equal("17 PLAYERS LOOKING FOR GAMES", Text("RegionStatus"));
        }

        [Fact]
        public void TheWaitingTextReadsCreatedOnceTheClientHasCreatedTheRoom()
        {
            Start();
            // No room is opened in this test, so matchmaking finds nothing and the client creates
            // the room.
            Run(PastTheIntro + "click Ready\nclick BattleRoyale\nwait 1\n");
            TMP_Text waiting = Find("MatchmakingText").GetComponent<TMP_Text>();
            Assert.Equal("SEARCHING FOR MATCH...", waiting.text);

            // Runs up to 700 single frames until the text leaves its searching state. The match
            // scene loads one frame after the text changes.
            for (int frame = 0; frame < 700 && waiting.text == "SEARCHING FOR MATCH..."; frame++) Run("wait 1\n");
            Assert.Equal("CREATED MATCH, WAITING FOR SERVER...", waiting.text);
            Assert.Equal(Host.Scenes.MainMenu, SceneManager.GetActiveScene().name);
            Run("wait 1\n");
            Assert.Equal(Host.MatchScenes.BattleRoyale, SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void ThePickedColourIsTheOneTheMatchInitSendsAfterARestart()
        {
            // A stored profile at PlayerLevel 5 makes Colour1 pickable, which level 1 does not
            // allow.
            Directory.CreateDirectory(Path.Combine(DataFolder, "PlayFab"));
            File.WriteAllText(Path.Combine(DataFolder, "PlayFab", "0000000000000001.json"), @"{ ""Statistics"": { ""PlayerLevel"": 5 } }");
            Start();
            Run(PastTheIntro + "click Colours\nclick Colour1\nwait 5\nclick Quit\n");
            Engine.Shutdown();

            Restart();
            Run(PastTheIntro);
            Assert.Equal(1, PlayFabManager.GetCurrentColour());
        }

        [Fact]
        public void TheCatchphrasePickedInTheMenuIsKeptAndSentWhenYIsPressedInAMatchAfterARestart()
        {
            Start();
            // Word1 selects the first slot and YOU fills it. The voice and pitch are set on the
            // same panel before Back and Quit store them.
            Run(PastTheIntro + "click Options\nwait 1\nclick Word1\nclick YOU\nset Voice High\nset Pitch 1.5\nclick Back\nclick Quit\n");
            Engine.Shutdown();

            NewProcess();
            LocalGameServer.OpenRoom("Match", BattleRoyaleRoom(), 5);
            Start();
            // Seventy waits give the match time to load and spawn the local player, and Y then
            // sends the catchphrase.
            Run(PastTheIntro + "click Ready\nclick BattleRoyale\nwait 70\nY\nwait 1\n");

            // Single also checks that Y sent exactly one catchphrase request.
            byte[] sent = (byte[])LocalGameServer.Taken((byte)TABGPhoton.Common.OperationCode.RPCCall)
                .Single(p => (byte)p[TABGPhoton.Common.ParameterCode.SubOpCode] == CustomSubOpCodes.SendCatchPhrase)[TABGPhoton.Common.ParameterCode.Data];
            var reader = new BinaryReader(new MemoryStream(sent));
            // The payload opens with an int, then the pitch as a float, then three word indices.
            Assert.Equal(1, reader.ReadInt32());
            Assert.Equal(1.5f, reader.ReadSingle());
            // YOU, AM, GOOD: the bank's words are numbered nouns first, then adjectives, verbs, ...
            Assert.Equal(new[] { 1, 5, 3 }, new[] { reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32() });
        }

        [Fact]
        public void AnAntiCheatHandshakeWithoutAnAgentEndsTheMatchWithTheLaunchFailureAndItsOkQuits()
        {
            LocalGameServer.OpenRoom("Match", BattleRoyaleRoom(), 5);
            Start();
            Run(PastTheIntro + "click Ready\nclick BattleRoyale\nwait 10\n");
            Assert.Equal(Host.MatchScenes.BattleRoyale, SceneManager.GetActiveScene().name);

            var handshake = new MemoryStream();
            using (var writer = new BinaryWriter(handshake))
            {
                // The payload is a four-byte block with its length written first, followed by a
                // 64-bit value.
                writer.Write(4);
                writer.Write(new byte[] { 1, 2, 3, 4 });
                writer.Write(7UL);
            }
            // The payload goes under key 17, the same key MatchTest.Send uses by default.
            LocalGameServer.SendEvent((byte)TABGPhoton.Common.EventCode.AntiCheat, new System.Collections.Generic.Dictionary<byte, object> { { 17, handshake.ToArray() } });
            Run("wait 3\n");

            Assert.Equal(Host.Scenes.MainMenu, SceneManager.GetActiveScene().name);
            Assert.Equal(ErrorMessages.AC_LAUNCH_FAILURE, Text("Message"));
            // Back to five players means the client left the room when the match ended.
            Assert.Equal(5, LocalGameServer.PlayersIn("Match"));
            Run("click OK\n");
            // OK on the launch-failure message asks the engine to quit instead of staying in the
            // menu.
            Assert.True(Engine.QuitRequested);
        }
    }
}
