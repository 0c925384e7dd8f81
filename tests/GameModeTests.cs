// The game modes as a match runs them: the underworld boss fight a death sends the player to,
// the per-scene hooks (GM_*) the server's states fire, bomb mode (plant, defuse, money, buy menu),
// brawl mode (team points, arena walls) and deception mode's per-player materials.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ExitGames.Client.Photon;
using Host;
using Landfall.Network;
using TABGPhoton.Common;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test either joins a match and feeds it server events, or uses Make to build the single
    /// mode component it checks on bare objects.
    /// </summary>
    public class GameModeTests : MatchTest
    {
        /// <summary>
        /// Builds an event that adds its name to the shared list, so a test can check which hooks
        /// fired and in what order.
        /// </summary>
        private static UnityEvent Counted(List<string> fired, string name)
        {
            var e = new UnityEvent();
            e.AddListener(() => fired.Add(name));
            return e;
        }

        // ---- the underworld boss fight ----

        [Fact]
        public void ADeathWithSpectate254SendsThePlayerToTheUnderworldFightWhoseEndGoesToTheServer()
        {
            // The handler is kept so the test can check, after the fight, that the local player
            // has a player object again.
            PhotonServerHandler handler = JoinMatch(() => { });
            GameObject matchPlayer = Player.localPlayer.gameObject;
            // Spectating 254 is what sends this death to the underworld fight.
            DieToTheUnderworld();
            // The move happens between 5.9 and 6.1 s after the death: the first check falls just
            // before it, the second just after.
            Engine.RunSeconds(5.9f);
            Assert.False(BossFightHandler.IN_BOSS_FIGHT);
            Engine.RunSeconds(0.2f);
            Assert.True(BossFightHandler.IN_BOSS_FIGHT);
            // Unity's overloaded == treats a destroyed object as null, so this shows the match
            // body is gone and a new local player has taken its place.
            Assert.True(matchPlayer == null);
            Player player = Player.localPlayer;
            Player boss = Object.FindObjectOfType<BossController>().bossUnit;
            Engine.RunSeconds(1f);
            Vector3 toPlayer = player.m_torso.transform.position - boss.m_torso.transform.position;
            Vector3 run = boss.GetComponent<InputHandler>().inputMovementDirection;
            // One second into the fight the boss should be running at the player: a dot product
            // above 0.95 between its input direction and the flat direction to the player means
            // within about 18 degrees.
            Assert.True(Vector3.Dot(run.normalized, new Vector3(toPlayer.x, 0f, toPlayer.z).normalized) > 0.95f, run.ToString());

            // The fight's time runs out: the underworld kills the player, and 6 s later the result goes out.
            Object.FindObjectOfType<DeathTimer>().timer = 0f;
            // 3.2 s after the timer is zeroed the player is dead, but no result has gone out yet.
            Engine.RunSeconds(3.2f);
            Assert.True(player.m_playerDeath.dead);
            Assert.Empty(BossResults());
            Engine.RunSeconds(6f);
            // Six seconds later a single two-byte result, 1 then 0, has gone to the server.
            Assert.Equal(new byte[] { 1, 0 }, Assert.Single(BossResults()));

            // The server respawns the local player 200 m below the fight, on the map, no curse.
            Send(EventCode.RespawnFromBoss, w =>
            {
                w.Write((byte)1);
                w.Write(LocalIndex);
                w.Write(LocalIndex);
                w.Write(100f);
                // Sixteen zero bytes take the place of the four zero floats that the plain respawn
                // writes, and 255 in the curse byte means no curse.
                w.Write(new byte[16]);
                w.Write(byte.MaxValue);
            });
            Engine.RunFrame();
            // One frame after the respawn event is enough to leave the fight.
            Assert.False(BossFightHandler.IN_BOSS_FIGHT);
            Assert.NotNull(handler.LocalPlayer.PlayerObject);
            Assert.NotSame(player, Player.localPlayer);
            Assert.InRange(Player.localPlayer.m_hip.transform.position.y, 0f, 2f);
        }

        [Fact]
        public void AfterTheRingMovedTheUnderworldFightTakesThePlayerToItsFloorWithinReachOfTheBoss()
        {
            JoinMatch(() => { });
            // The next ring lies 360 m from the origin; then the local player dies, spectating 254.
            Send(EventCode.OnRingUpdate, w =>
            {
                w.Write((byte)1);
                w.Write((byte)0);
                // These are the ring's four floats; the asserts place the fight floor near x 300
                // and z -200, so the first and third floats act as the ring's x and z, and the
                // fourth, 1000, is not checked.
                foreach (float f in new[] { 300f, 0f, -200f, 1000f }) w.Write(f);
            });
            DieToTheUnderworld();

            // Seven seconds is past the move, which takes about six.
            Engine.RunSeconds(7f);

            Assert.True(BossFightHandler.IN_BOSS_FIGHT);
            Vector3 player = Player.localPlayer.m_hip.transform.position;
            Vector3 boss = Object.FindObjectOfType<BossController>().bossUnit.m_hip.transform.position;
            // The fight floor lies 200 to 202 m up above the ring's point, and both the player and
            // the boss start within 15 m of it and of each other.
            Assert.InRange(player.y, 200f, 202f);
            Assert.True(Vector3.Distance(new Vector3(300f, player.y, -200f), player) < 15f, player.ToString());
            Assert.True(Vector3.Distance(boss, player) < 15f, boss + " " + player);
        }

        /// <summary>The local player is dead, killed by player 9 (unknown), spectating 254 (the underworld
        /// fight); no killer name, weapon 0, not the ring.</summary>
        private static void DieToTheUnderworld() => Send(EventCode.PlayerIsDead, w =>
        {
            w.Write(LocalIndex);
            w.Write((byte)9);
            w.Write((byte)254);
            w.Write((byte)0);
            w.Write(0);
            w.Write(false);
        });

        /// <summary>
        /// Collects the data bytes of every RPC call the local server took whose sub-op is the boss
        /// result.
        /// </summary>
        private static List<byte[]> BossResults() => LocalGameServer.Taken((byte)OperationCode.RPCCall)
            .Where(p => (byte)p[ParameterCode.SubOpCode] == CustomSubOpCodes.SendBossResult)
            .Select(p => (byte[])p[ParameterCode.Data]).ToList();

        // ---- game-mode hooks ----

        [Fact]
        public void TheSceneHooksFireAsTheServerTakesTheMatchThroughItsStates()
        {
            var fired = new List<string>();
            JoinMatch(() =>
            {
                // The custom event listens for two tags; only enterLobby is ever sent here, so the
                // Plant hook must never fire.
                var custom = new GameObject("Events").AddComponent<GM_CustomEvent>();
                custom.events = new[]
                {
                    new GM_CustomEventInstance { eventTag = "enterLobby", unityEvent = Counted(fired, "lobby") },
                    new GM_CustomEventInstance { eventTag = "Plant", unityEvent = Counted(fired, "plant") }
                };
                new GameObject("RoundStart").AddComponent<GM_RoundStart>().unityEvent = Counted(fired, "round");
                new GameObject("ActionStart").AddComponent<GM_ActionStart>().unityEvent = Counted(fired, "action");
            });

            // SendState delivers one state change; WaitingForPlayers fires only the lobby hook.
            SendState(GameState.WaitingForPlayers);
            Assert.Equal(new[] { "lobby" }, fired);
            // CountDown carries its length, 20 s, and fires no hook.
            SendState(GameState.CountDown, w => w.Write(20f));
            Assert.Equal(GameState.CountDown, ClientGameHandler.CurrentGameState);
            SendState(GameState.Started);

            // Started fires round start and then action start, in that order, after the lobby
            // hook.
            Assert.Equal(new[] { "lobby", "round", "action" }, fired);
            Assert.Equal(GameState.Started, ClientGameHandler.CurrentGameState);
        }

        [Fact]
        public void RoundsAndTheMatchEndAsWinsOrLossesForTheLocalPlayersGroup()
        {
            var fired = new List<string>();
            JoinMatch(() =>
            {
                new GameObject("WinRound").AddComponent<GM_WinRound>().unityEvent = Counted(fired, "won round");
                new GameObject("LoseRound").AddComponent<GM_LoseRound>().unityEvent = Counted(fired, "lost round");
                new GameObject("WinGame").AddComponent<GM_WinGame>().unityEvent = Counted(fired, "won game");
                new GameObject("LoseGame").AddComponent<GM_LoseGame>().unityEvent = Counted(fired, "lost game");
            }, GameMode.Bomb);
            // Ann joins as index 7 with 7 as her second value, a different group from the local
            // player.
            OtherPlayerJoins(7, 7, "Ann");

            // RoundOver carries the winning group and the cause: Ann's group wins the first round,
            // the local group the second.
            SendState(GameState.RoundOver, w => { w.Write((byte)7); w.Write((byte)RoundOverCause.Kill); });
            SendState(GameState.RoundOver, w => { w.Write(LocalIndex); w.Write((byte)RoundOverCause.Kill); });
            // The match ends with group 7 as the winner, so the local player gets a loss and the
            // handler marks the game as ended.
            SendState(GameState.Ended, w => w.Write((byte)7));

            Assert.Equal(new[] { "lost round", "won round", "lost game" }, fired);
            Assert.True(PhotonServerHandler.instance.GameEnded);
        }

        [Fact]
        public void APlayerSpawnGetsTheHeadMultiplierOnlyWhileTheSpawnHookIsActive()
        {
            var hooks = Make<GM_SpawnPlayerAction>("Hooks");
            var multiplier = Make<GM_BodyPartMultiplier>("Headshots");
            multiplier.headMultiplier = 3f;
            // Each spawned body has a head with a Damagable, the part whose multiplier the hook
            // sets.
            GameObject Spawned()
            {
                var player = new GameObject("Player");
                var head = new GameObject("Head").AddComponent<Head>();
                head.transform.SetParent(player.transform);
                head.gameObject.AddComponent<Damagable>();
                return player;
            }
            GameObject first = Spawned();
            GameObject second = Spawned();

            hooks.SpawnPlayer(first);
            // With the hooks object inactive, the second spawn gets no multiplier and keeps the
            // default of 1.
            hooks.gameObject.SetActive(false);
            hooks.SpawnPlayer(second);

            Assert.Equal(3f, first.GetComponentInChildren<Damagable>().multiplier);
            Assert.Equal(1f, second.GetComponentInChildren<Damagable>().multiplier);
        }

        [Fact]
        public void ABombMatchsPlayerSpawnsHoldingTheScenesLoadoutWithTheScenesHeadMultiplier()
        {
            // Bomb mode's scene gives the spawned player a knife and sets its head multiplier to
            // 3.
            JoinMatch(() => { }, GameMode.Bomb);

            Player player = Player.localPlayer;
            Assert.Equal(LootPrefabs.Knife, player.GetComponent<Holding>().heldObject.GetComponent<Pickup>().m_itemIndex);
            Assert.Equal(3f, player.headDamagable.multiplier);
        }

        [Fact]
        public void ARifleTheServerHandsTheLocalPlayerInABombMatchComesWithTheScenesAmmo()
        {
            JoinMatch(() => { }, GameMode.Bomb);

            // The server hands over one rifle, and the scene adds 60 rifle ammo with it, which is
            // checked after a frame.
            Send(EventCode.WeaponPickup, w =>
            {
                w.Write(LocalIndex);
                w.Write(100);
                w.Write(LootPrefabs.Rifle);
                w.Write(1);
                w.Write((byte)1);
            });
            Engine.RunFrame();

            Assert.Equal(60, Player.localPlayer.m_inventory.HowManyExistsInInventoryOfType(LootPrefabs.RifleAmmo));
        }

        [Fact]
        public void TheUiTogglerHidesObjectsWithADisabledKeyAndRunsTheCustomOnes()
        {
            // Ring and Map are the disabled keys. An object tagged with either is turned off,
            // unless its type is Custom, in which case its event runs and the object stays active.
            Make<GM_UI_Toggler>("Toggler").KeysToDisable = new[] { "Ring", "Map" };
            GM_UI_TogglerObject Tagged(string name, params string[] keys)
            {
                var tagged = Make<GM_UI_TogglerObject>(name);
                tagged.keys = keys;
                tagged.turnOffEvent = new UnityEvent();
                return tagged;
            }
            GM_UI_TogglerObject map = Tagged("MapButton", "Hud", "Map");
            // Ammo and Minimap carry only Hud, which is not a disabled key, so they stay active
            // and Minimap's event never runs.
            GM_UI_TogglerObject ammo = Tagged("Ammo", "Hud");
            GM_UI_TogglerObject custom = Tagged("Compass", "Ring");
            custom.disableType = GM_UI_TogglerObject.DisableType.Custom;
            bool customRan = false;
            custom.turnOffEvent.AddListener(() => customRan = true);
            GM_UI_TogglerObject kept = Tagged("Minimap", "Hud");
            kept.disableType = GM_UI_TogglerObject.DisableType.Custom;
            bool keptRan = false;
            kept.turnOffEvent.AddListener(() => keptRan = true);

            // One frame lets the toggler act on every tagged object.
            Engine.RunFrame();

            Assert.False(map.gameObject.activeSelf);
            Assert.True(ammo.gameObject.activeSelf);
            Assert.True(custom.gameObject.activeSelf);
            Assert.True(customRan);
            Assert.False(keptRan);
        }

        // ---- bomb mode ----

        private static List<byte[]> Requests(byte tag) => LocalGameServer.Taken((byte)OperationCode.RaiseEvent)
            .Where(p => (byte)p[ParameterCode.Custom] == tag)
            .Select(p => (byte[])p[ParameterCode.Data]).ToList();

        /// <summary>
        /// GameObject.Find only returns active objects, so reading the text of a hidden or missing
        /// label throws.
        /// </summary>
        private static string Text(string name) => GameObject.Find(name).GetComponent<TMP_Text>().text;

        [Fact]
        public void TheBombAtTheSiteAsksToBePlantedAndTheServersPlantCountsDownItsFuseOnTheRoundTimer()
        {
            JoinMatch(() => { }, GameMode.Bomb);
            // The server hands the local player the bomb; the scene's bomb site is moved into its view.
            Send(EventCode.WeaponPickup, w =>
            {
                w.Write(LocalIndex);
                w.Write(101);
                w.Write(LootPrefabs.Bomb);
                w.Write(1);
                w.Write((byte)0);
            });
            // The site is moved 2 m in front of the camera, so the player stands at it without
            // walking.
            GameObject.Find("BombSite").transform.position = Player.localPlayer.m_playerCamera.transform.position + Vector3.forward * 2f;
            Engine.RunFrame();
            // Standing at the site sends nothing by itself; the plant request goes out only on the
            // F press.
            Assert.Empty(Requests(EventTags.Client_BombPlant));
            Input.Press(KeyCode.F);
            Engine.RunFrame();
            Assert.Single(Requests(EventTags.Client_BombPlant));

            // BombPlanted carries the planter, the bomb's x, y and z, and the fuse in seconds,
            // 70.5.
            Send(EventCode.BombPlanted, ParameterCode.Data, w =>
            {
                w.Write(LocalIndex);
                w.Write(10f);
                w.Write(0f);
                w.Write(-4f);
                w.Write(70.5f);
            });

            GameObject bomb = GameObject.Find("PlantedBomb(Clone)");
            Assert.Equal(new Vector3(10f, 0f, -4f), bomb.transform.position);
            // A fuse of 70.5 s shows as 01:11, so a half second shows as the next whole second;
            // five seconds on, 65.5 shows 01:06.
            Assert.Equal("01:11", Text("RoundTimer"));
            Engine.RunSeconds(5f);
            Assert.Equal("01:06", Text("RoundTimer"));
        }

        [Fact]
        public void TheServerSetsOnlyTheLocalPlayersMoneyTheBuyMenuSpendsItAndABombThatGoesOffEndsTheRoundWithABlast()
        {
            JoinMatch(() => { }, GameMode.Bomb);

            // MoneyChanged carries a count, 2, and then index and amount pairs: player 7 gets 500
            // and the local player 1200, and only the local amount reaches the label.
            Send(EventCode.MoneyChanged, w =>
            {
                w.Write((byte)2);
                w.Write((byte)7);
                w.Write(500);
                w.Write(LocalIndex);
                w.Write(1200);
            });
            Assert.Equal("$1200", Text("MoneyText"));
            Input.Press(KeyCode.B);
            Engine.RunFrame();
            Click("BuyRifle");
            // The buy request holds a float price, 800 for the rifle, followed by the item index
            // as an int32.
            using (var reader = new BinaryReader(new MemoryStream(Assert.Single(Requests(EventTags.Client_BuyGun)))))
            {
                Assert.Equal(800f, reader.ReadSingle());
                Assert.Equal(LootPrefabs.Rifle, reader.ReadInt32());
            }

            // Player 7 plants at (4, 0, 6) with a 40 s fuse.
            Send(EventCode.BombPlanted, ParameterCode.Data, w =>
            {
                w.Write((byte)7);
                w.Write(4f);
                w.Write(0f);
                w.Write(6f);
                w.Write(40f);
            });
            GameObject bomb = GameObject.Find("PlantedBomb(Clone)");
            // When group 7 wins the round because the bomb exploded, the planted bomb is removed,
            // an explosion appears where it stood, and the timer drops to zero.
            SendState(GameState.RoundOver, w => { w.Write((byte)7); w.Write((byte)RoundOverCause.BombExploded); });

            // Unity's bool conversion is false for a destroyed object.
            Assert.False(bomb);
            Assert.Equal(new Vector3(4f, 0f, 6f), GameObject.Find("BombExplosion(Clone)").transform.position);
            Assert.Equal("00:00", Text("RoundTimer"));
        }

        [Fact]
        public void MoneyShowsOnItsLabelAndABuyOnlyGoesThroughWhenItIsAffordable()
        {
            var money = Make<GM_Money>("Money");
            var label = Make<TextMeshProUGUI>("MoneyText");
            label.gameObject.AddComponent<GM_MoneyText>();
            // Before any change the label shows the starting amount, 100000.
            Engine.RunFrame();
            Assert.Equal("$100000", label.text);

            // From 1000, a buy of 800 succeeds and leaves 200, and 300 is refused as unaffordable,
            // so the money stays at 200.
            money.MoneyChanged(1000);
            Assert.True(money.Buy(800));
            Assert.False(money.Buy(300));

            Assert.Equal(200, money.Money);
            Assert.Equal("$200", label.text);
        }

        [Fact]
        public void TheBuyMenuOpensOnBAndClosesOnEscapeButNotWhileChatting()
        {
            // The menu gets a Canvas child holding a hidden Panel, and the static open flag is
            // cleared, since it may be left over from earlier code in the same process.
            var menu = Make<CA_BuyMenu>("BuyMenu");
            var canvas = new GameObject("Canvas");
            canvas.transform.SetParent(menu.transform);
            var panel = new GameObject("Panel");
            panel.transform.SetParent(canvas.transform);
            panel.SetActive(false);
            CA_BuyMenu.IsOpen = false;

            // Escape with the menu closed keeps it closed.
            Input.Press(KeyCode.Escape);
            Engine.RunFrame();
            Assert.False(panel.activeSelf);
            Input.Press(KeyCode.B);
            Engine.RunFrame();
            Assert.True(panel.activeSelf);
            // While chat is open, Escape does not close the menu.
            TABGChat.inChat = true;
            Input.Press(KeyCode.Escape);
            Engine.RunFrame();
            Assert.True(panel.activeSelf);
            // A frame runs with chat closed before Escape is pressed, so the key is handled
            // outside chat.
            TABGChat.inChat = false;
            Engine.RunFrame();
            Input.Press(KeyCode.Escape);
            Engine.RunFrame();

            Assert.False(panel.activeSelf);
            Assert.False(CA_BuyMenu.IsOpen);
        }

        [Fact]
        public void ADefuseFillsItsProgressOverItsTimeAndEndsWhenDone()
        {
            // The player is built inactive and only activated once the hand, grip, reach and
            // defuse parts are in place, so all of them wake together.
            var player = new GameObject("Player");
            player.SetActive(false);
            player.AddComponent<HasControl>();
            var hand = new GameObject("HandR").AddComponent<HandRight>();
            hand.transform.SetParent(player.transform);
            // Gravity is off so the hand does not fall while it reaches for the bomb.
            hand.gameObject.AddComponent<Rigidbody>().useGravity = false;
            new GameObject("Grip").AddComponent<ForcePosition>().transform.SetParent(hand.transform);
            player.AddComponent<ReachOutBehaviour>();
            var defuse = player.AddComponent<DefuseBombBehaviour>();
            player.SetActive(true);
            var bomb = new GameObject("Bomb").transform;
            bomb.position = new Vector3(0.5f, 0f, 0f);
            Engine.RunFrame();

            // A 2 s defuse is about half done after 1 s, and finished after 2.1 s.
            defuse.NetworkStartDefusing(bomb, 2f);
            Engine.RunSeconds(1f);

            Assert.True(defuse.isDefusing);
            Assert.InRange(defuse.Progress, 0.45f, 0.55f);
            Engine.RunSeconds(1.1f);
            Assert.False(defuse.isDefusing);
        }

        // ---- brawl mode ----

        private static (GM_PointCounter, TextMeshProUGUI, TextMeshProUGUI) PointCounter()
        {
            // Empty point arrays and one label per side are the least the counter is given here.
            var counter = new GameObject("Points").AddComponent<GM_PointCounter>();
            counter.bluePoints = new bool[0];
            counter.redPoints = new bool[0];
            var blue = new GameObject("BlueText").AddComponent<TextMeshProUGUI>();
            var red = new GameObject("RedText").AddComponent<TextMeshProUGUI>();
            counter.bluePointCounterTexts.Add(blue);
            counter.redPointCounterTexts.Add(red);
            return (counter, blue, red);
        }

        private static (GameObject team, GameObject solo) Walls()
        {
            // The arena is built inactive, and its private wall fields are set by reflection
            // before it is activated, so both walls exist when it chooses between them.
            var selector = new GameObject("Arena");
            selector.SetActive(false);
            var team = new GameObject("TeamWalls");
            var solo = new GameObject("SoloWalls");
            Fields.Set(selector.AddComponent<TeamSoloSelectorBrawl>(), "m_TeamWalls", team);
            Fields.Set(selector.GetComponent<TeamSoloSelectorBrawl>(), "m_SoloWalls", solo);
            selector.SetActive(true);
            return (team, solo);
        }

        [Fact]
        public void OfflineTheArenaRaisesTheTeamWallsAndCountsEachSidesPoints()
        {
            (GameObject team, GameObject solo) = Walls();
            (GM_PointCounter counter, TextMeshProUGUI blue, TextMeshProUGUI red) = PointCounter();

            // Offline, the arena raises the team walls; two blue points and one red point show as
            // 2 and 1.
            counter.AddBlue();
            counter.AddRed();
            counter.AddBlue();

            Assert.True(team.activeSelf);
            Assert.False(solo.activeSelf);
            Assert.Equal(2, counter.GetBluePoints());
            Assert.Equal("2", blue.text);
            Assert.Equal("1", red.text);
        }

        [Fact]
        public void TheServersTeamScoresReachThePointLabelsAndTheRoundBoard()
        {
            JoinMatch(() => { }, GameMode.Brawl);

            // Each side is sent as a count of rounds and then one bool per round: blue has 2
            // rounds, true and true, and red has 3, false, true and false. Counting the trues
            // gives 2 and 1, and each round shows the sides whose bool is true.
            Send(EventCode.LootScores, w =>
            {
                w.Write((byte)2);
                w.Write((byte)2);
                w.Write(true);
                w.Write(true);
                w.Write((byte)3);
                w.Write(false);
                w.Write(true);
                w.Write(false);
            });

            // In a brawl match the solo walls stand and the team walls are gone.
            Assert.True(GameObject.Find("SoloWalls"));
            Assert.False(GameObject.Find("TeamWalls"));
            Assert.Equal("2", Text("BluePoints"));
            Assert.Equal("1", Text("RedPoints"));
            Transform board = GameObject.Find("RoundBoard").transform;
            // The board has five round slots whatever number of rounds is sent; slot 2 has a red
            // entry that is false and no blue entry, so it shows neither side.
            Assert.Equal(5, board.childCount);
            bool Shown(int round, string side) => board.GetChild(round).Find(side).gameObject.activeSelf;
            Assert.True(Shown(0, "Blue"));
            Assert.False(Shown(0, "Red"));
            Assert.True(Shown(1, "Blue"));
            Assert.True(Shown(1, "Red"));
            Assert.False(Shown(2, "Blue") || Shown(2, "Red"));
        }

        [Fact]
        public void ABrawlWonShowsTheScoreboardThenTheWinnersOnThePodiumBeforeTheMenu()
        {
            JoinMatch(() => { }, GameMode.Brawl);
            OtherPlayerJoins(7, 7, "Ann");

            // With the local group winning, after 10.5 s the scoreboard lists Tester then Ann, and
            // the podium shows the winner's name in capitals with no second place.
            SendState(GameState.Ended, w => w.Write(LocalIndex));
            Engine.RunSeconds(10.5f);
            Assert.Equal(new[] { "Tester", "Ann" }, GameObject.FindObjectsOfType<PlayerStandingScoreboardHandler>()
                .Select(row => row.transform.Find("Name").GetComponent<TMP_Text>().text));
            Assert.Equal("TESTER", GameObject.Find("Podium").transform.Find("Place1/Name").GetComponent<TMP_Text>().text);
            Assert.False(GameObject.Find("Place2"));
            Camera battleCamera = GameObject.Find("BattleCamera").GetComponentInChildren<Camera>();
            Assert.NotNull(battleCamera);
            // Five seconds later the battle camera sits at the podium view; five more and the main
            // menu scene is active.
            Engine.RunSeconds(5f);
            Assert.Equal(GameObject.Find("PodiumView").transform.position, battleCamera.transform.position);
            Engine.RunSeconds(5f);
            Assert.Equal(Scenes.MainMenu, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void ABrawlLostNamesTheWinningTeamShowsTheDefeatScreenAndPutsTheWinnersOnThePodium()
        {
            JoinMatch(() => { }, GameMode.Brawl);
            OtherPlayerJoins(7, 7, "Ann");

            SendState(GameState.Ended, w => w.Write((byte)7));

            // With Ann's group 7 as the winner, the defeat screen reads TEAM An WINS!, # 2 and
            // GAME, and 10.5 s later the podium shows ANN.
            Assert.Equal("TEAM An WINS!", Text("WinningTeam"));
            Assert.Equal("# 2", Text("PlacementText"));
            Assert.Equal("GAME", Text("TextLeft"));
            Engine.RunSeconds(10.5f);
            Assert.Equal("ANN", GameObject.Find("Podium").transform.Find("Place1/Name").GetComponent<TMP_Text>().text);
        }

        // ---- deception mode ----

        [Fact]
        public void TheVotingStateCountsItsTimeDownOnTheHud()
        {
            JoinMatch(() => { }, GameMode.Deception);

            // A 30 s vote already shows 29, so the displayed seconds sit below the time left; ten
            // seconds on it reads 19.
            SendState(GameState.Voting, w => w.Write(30f));
            Assert.Equal("VOTING ENDS IN: 29", Text("CustomText"));
            Engine.RunSeconds(10f);

            Assert.Equal("VOTING ENDS IN: 19", Text("CustomText"));
        }

        [Fact]
        public void EachDeceptionColourIndexGetsAMaterialAndOutOfRangeOnesFallBackToTheFirst()
        {
            // TABGMaterialDatabase.Instance is served from the resource registered under its name,
            // with its private material array set by reflection.
            var materials = ScriptableObject.CreateInstance<TABGMaterialDatabase>();
            Material[] colours = Enumerable.Range(0, 3).Select(i => new Material(Shader.Find("Player")) { name = "Colour" + i }).ToArray();
            Fields.Set(materials, "m_DeceptionPlayerMaterials", colours);
            Resources.Register("TABGMaterialDatabase", materials);

            TABGMaterialDatabase database = TABGMaterialDatabase.Instance;

            // Index 2 is the last of three colours; -1 and 3 fall outside the array and both get
            // colour 0.
            Assert.Same(colours[2], database.GetDeceptionMaterial(2));
            Assert.Same(colours[0], database.GetDeceptionMaterial(-1));
            Assert.Same(colours[0], database.GetDeceptionMaterial(3));
        }
    }
}
