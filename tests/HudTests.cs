// The match HUD as the server's events drive it and its team standings, and the map's controls.
using Landfall.Network;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test joins a match through MatchTest and drives the HUD with server messages from
    /// SendState, except the standings test, which works on TeamStandings directly.
    /// </summary>
    public class HudTests : MatchTest
    {

        // ---- HUD and scoreboards ----

        private static TextMeshProUGUI HudText(string name) => GameObject.Find(name).GetComponent<TextMeshProUGUI>();

        [Fact]
        public void TheServersWorldStateSpawnsTheLocalPlayerInTheStartsMatchWaitingForPlayers()
        {
            // The callback is empty; the returned handler holds the local player that the server's
            // world state created.
            PhotonServerHandler handler = JoinMatch(() => { });

            TABGPlayerClient local = handler.LocalPlayer;
            Assert.Equal(LocalIndex, local.PlayerIndex);
            // Player and group index both equal LocalIndex, so the local player starts alone in
            // its own group.
            Assert.Equal(LocalIndex, local.GroupIndex);
            Assert.Same(Player.localPlayer.gameObject, local.PlayerObject);
            Assert.Equal(100f, Player.localPlayer.m_playerDeath.health);
            Assert.Equal(GameState.WaitingForPlayers, ClientGameHandler.CurrentGameState);
            Assert.Equal("WAITING FOR PLAYERS", HudText("Countdown").text);
            // Only the local player has joined, so the count reads 1.
            Assert.Equal("1 ALIVE", HudText("PlayersAlive").text);
            Assert.NotNull(TheRing.Instance);
        }

        [Fact]
        public void TheConnectionProblemShowsAfterEachSecondWithoutAWordFromTheServer()
        {
            JoinMatch(() => { });
            // Transform.Find is used because GameObject.Find skips inactive objects and the
            // warning may be inactive.
            GameObject problem = GameObject.Find("InGameHUD").transform.Find("ConnectionProblem").gameObject;
            Engine.RunSeconds(1.5f);
            Assert.True(problem.activeSelf);
            SendState(GameState.WaitingForPlayers);
            // Any state message hides the warning at once; another 1.5 s of silence shows it
            // again, so the silence is timed afresh from each message.
            Assert.False(problem.activeSelf);
            Engine.RunSeconds(1.5f);
            Assert.True(problem.activeSelf);
        }

        [Fact]
        public void TheHudCountsThePlayersAliveCountsDownToTheStartAndShowsTheWinnersPlacement()
        {
            JoinMatch(() => { });
            TextMeshProUGUI countdown = HudText("Countdown");

            OtherPlayerJoins(7, 7, "Ann");
            OtherPlayerJoins(8, 8, "Bob");
            // Two joins plus the local player make three alive.
            Assert.Equal("3 ALIVE", HudText("PlayersAlive").text);
            SendState(GameState.WaitingForPlayers);
            Assert.Equal("WAITING FOR PLAYERS", countdown.text);
            SendState(GameState.CountDown, w => w.Write(20f));
            // A 20 s countdown reads 19 straight after the message and 16 three seconds later, one
            // less per second passed.
            Assert.Equal("GAME STARTS IN 19", countdown.text);
            Engine.RunSeconds(3f);
            Assert.Equal("GAME STARTS IN 16", countdown.text);
            Assert.True(countdown.gameObject.activeSelf);
            SendState(GameState.Started);
            Assert.False(countdown.gameObject.activeSelf);

            // The Ended payload names the winner; sending the local index makes the local player
            // the winner, so the placement reads "# 1" and no spectator text is found.
            SendState(GameState.Ended, w => w.Write(LocalIndex));

            Assert.True(GameObject.Find("EndGame").activeSelf);
            Assert.Equal("# 1", HudText("PlacementText").text);
            Assert.False(GameObject.Find("SpectatorText"));
        }

        [Fact]
        public void TeamsRankByKillsWithTheLocalTeamsPlaceAndLoseLivesUnlessEndless()
        {
            Host.Databases.Register();
            var standings = new TeamStandings();
            TeamWrapper ours = standings.AddTeam(4);
            TeamWrapper best = standings.AddTeam(7);
            TeamWrapper last = standings.AddTeam(9);
            // Adding a team number already held returns the existing wrapper instead of a second
            // one.
            Assert.Same(ours, standings.AddTeam(4));
            ours.AddPlayerToTeam(new TABGPlayerClient("Zed", 1, 4, false, 0));
            ours.AddPlayerToTeam(new TABGPlayerClient("Bo", 2, 4, false, 1));
            ours.AddPlayerToTeam(new TABGPlayerClient("X", 3, 4, false, 2));
            for (int i = 0; i < 3; i++) ours.AddKill();
            for (int i = 0; i < 5; i++) best.AddKill();
            last.AddKill();
            // Every team starts with 2 lives; the int.MaxValue set on team 9 is the endless case,
            // whose death takes nothing away.
            standings.InitLives(2);
            last.SetLives(int.MaxValue);

            // Read before the deaths and the removal: by kills best has 5, ours 3 and last 1, so
            // the top two are best then ours, and team 4 sits second.
            System.Collections.Generic.List<TeamWrapper> top = standings.GetTopTeams(2, 4, out int ourPlace);
            ours.AddDeath();
            last.AddDeath();
            standings.RemoveTeam(9);

            Assert.Equal(new[] { best, ours }, top);
            Assert.Equal(2, ourPlace);
            Assert.Equal("BoABZe", ours.TeamName);
            Assert.Equal(1, ours.LivesLeft);
            Assert.Equal(2, best.LivesLeft);
            Assert.Equal(int.MaxValue, last.LivesLeft);
            Assert.Equal(2, standings.GetNumberOfTeams());
            // Team 9 has been removed, yet asking for its place still gives 2.
            standings.GetTopTeams(5, 9, out int missingPlace);
            Assert.Equal(2, missingPlace);
        }

        // ---- map, markers and compass ----

        [Fact]
        public void TheOpenMapZoomsWithTheWheelAndDragsOnlyAsFarAsItsZoomAllows()
        {
            JoinMatch(() => { });
            var control = InventoryUI.instance.GetComponentInChildren<MapControl>();
            Transform map = control.transform.GetChild(0);
            Transform moving = map.GetChild(0);

            Input.SetAxis("Mouse ScrollWheel", 1f);
            Engine.RunSeconds(0.2f);
            // With the map closed the wheel does nothing, so the scale stays one.
            Assert.Equal(Vector3.one, map.localScale);

            Input.Press(KeyCode.M);
            Engine.RunSeconds(0.2f);
            Assert.True(map.gameObject.activeSelf);
            Input.SetAxis("Mouse ScrollWheel", 0f);
            // The wheel is still at 1 for the 0.2 s after M opens the map; after 2 s with it at 0
            // the scale must lie between 15 and 25.
            Engine.RunSeconds(2f);
            float zoom = map.localScale.x;
            Assert.InRange(zoom, 15f, 25f);

            Input.Hold(KeyCode.Mouse0);
            Input.SetAxis("Mouse X", 5f);
            Input.SetAxis("Mouse Y", -5f);
            Engine.RunSeconds(3f);

            // Three seconds of dragging reach the limit, which grows with zoom: sqrt(scale − 1)
            // times xScale, so scale 17 gives 4 × xScale; the downward drag ends at the negative y
            // limit.
            Assert.Equal(Mathf.Sqrt(map.localScale.x - 1f) * control.xScale, moving.localPosition.x, 2);
            Assert.Equal(-Mathf.Sqrt(map.localScale.x - 1f) * control.yScale, moving.localPosition.y, 2);
        }

        [Fact]
        public void AMarkerPlacedOnTheMapTakenAwayAndPlacedAgainShowsOnTheMapAndInTheWorld()
        {
            PhotonServerHandler handler = JoinMatch(() => { });
            var map = InventoryUI.instance.GetComponentInChildren<MapHandler>();
            // Each press gets 0.1 s of frames so it is handled before the next one.
            void Press(KeyCode key)
            {
                Input.Press(key);
                Engine.RunSeconds(0.1f);
            }

            Press(KeyCode.M);
            Press(KeyCode.Mouse1);
            Press(KeyCode.Escape);
            Press(KeyCode.E);
            Marker marker = MarkerHandler.Instance.markers[handler.LocalPlayer.PlayerTeamIndex];
            // After opening the map, right-clicking, Escape and E, the world marker must be
            // hidden; opening the map and right-clicking again must show it in the world and as
            // the map's marker ball.
            Assert.False(marker.markerObject.gameObject.activeSelf);
            Press(KeyCode.M);
            Press(KeyCode.Mouse1);

            Assert.True(marker.active);
            Assert.True(marker.markerObject.gameObject.activeSelf);
            Assert.True(map.markerBalls[handler.LocalPlayer.PlayerTeamIndex].gameObject.activeSelf);
        }
    }
}
