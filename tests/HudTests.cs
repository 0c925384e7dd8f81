// J37 the match HUD as the server's events drive it and its team standings, and J36 the map's controls.
using System.Linq;
using Host;
using Landfall.Network;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class HudTests : MatchTest
    {

        // ---- J37 HUD and scoreboards ----

        /// <summary>The match HUD with the objects its serialized fields point at.</summary>
        private static GameUIHandler Hud()
        {
            var root = new GameObject("HUD");
            root.SetActive(false);
            GameObject Child(Transform parent, string name)
            {
                var child = new GameObject(name);
                child.transform.SetParent(parent);
                return child;
            }
            TextMeshProUGUI Text(Transform parent, string name) => Child(parent, name).AddComponent<TextMeshProUGUI>();
            var hud = root.AddComponent<GameUIHandler>();
            foreach (string field in new[] { "m_CountdownObject", "m_CustomTextObject", "m_PlayersAliveObject", "m_SpectatorTextObject", "m_RingProgressTextObject" })
            {
                Fields.Set(hud, field, Text(root.transform, field.Substring(2)).gameObject);
            }
            foreach (string field in new[] { "m_Dot", "m_Weapons", "m_ConnectionProblemObject", "m_BrawlUIObject", "m_InGameHUD" })
            {
                Fields.Set(hud, field, Child(root.transform, field.Substring(2)));
            }
            foreach (string field in new[] { "m_KillsText", "m_AmmoText", "m_AmmoSeparator", "m_MoreAmmoText", "m_FireModeText", "m_Weapon01AmmoText", "m_Weapon01AmmoSeparator", "m_Weapon01MoreAmmoText", "m_Weapon02AmmoText", "m_Weapon02AmmoSeparator", "m_Weapon02MoreAmmoText", "m_PromptText", "m_LivesLeftText", "m_TeamKillsText" })
            {
                Fields.Set(hud, field, Text(root.transform, field.Substring(2)));
            }
            GameObject endGame = Child(root.transform, "EndGame");
            Text(endGame.transform, "PlacementText");
            endGame.SetActive(false);
            Fields.Set(hud, "m_EndGameObject", endGame);
            GameObject kill = Child(root.transform, "Kill");
            Text(kill.transform, "PlayerName");
            Text(kill.transform, "TotalKills");
            Fields.Set(hud, "m_KillObject", kill);
            Child(root.transform, "KillFeed").AddComponent<KillFeedUI>();
            root.SetActive(true);
            return hud;
        }

        private static TextMeshProUGUI HudText(string name) => GameObject.Find(name).GetComponent<TextMeshProUGUI>();

        [Fact]
        public void TheHudCountsThePlayersAliveCountsDownToTheStartAndShowsTheWinnersPlacement()
        {
            JoinMatch(() => { });
            Player player = JoinAsLocalPlayer(3, 3, new Vector3(0f, 1f, 0f));
            Assert.NotNull(player);
            GameUIHandler hud = Hud();
            Engine.RunFrame();
            TextMeshProUGUI countdown = HudText("CountdownObject");

            OtherPlayerJoins(7, 7, "Ann");
            OtherPlayerJoins(8, 8, "Bob");
            Assert.Equal("3 ALIVE", HudText("PlayersAliveObject").text);
            SendState(GameState.WaitingForPlayers);
            Assert.Equal("WAITING FOR PLAYERS", countdown.text);
            SendState(GameState.CountDown, w => w.Write(20f));
            Assert.Equal("GAME STARTS IN 19", countdown.text);
            Engine.RunSeconds(3f);
            Assert.Equal("GAME STARTS IN 16", countdown.text);
            Assert.True(countdown.gameObject.activeSelf);
            SendState(GameState.Started);
            Assert.False(countdown.gameObject.activeSelf);

            SendState(GameState.Ended, w => w.Write((byte)3));

            Assert.True(GameObject.Find("EndGame").activeSelf);
            Assert.Equal("# 1", HudText("PlacementText").text);
            Assert.False(GameObject.Find("SpectatorTextObject"));
        }

        [Fact]
        public void TeamsRankByKillsWithTheLocalTeamsPlaceAndLoseLivesUnlessEndless()
        {
            Host.Databases.Register();
            var standings = new TeamStandings();
            TeamWrapper ours = standings.AddTeam(4);
            TeamWrapper best = standings.AddTeam(7);
            TeamWrapper last = standings.AddTeam(9);
            Assert.Same(ours, standings.AddTeam(4));
            ours.AddPlayerToTeam(new TABGPlayerClient("Zed", 1, 4, false, 0));
            ours.AddPlayerToTeam(new TABGPlayerClient("Bo", 2, 4, false, 1));
            ours.AddPlayerToTeam(new TABGPlayerClient("X", 3, 4, false, 2));
            for (int i = 0; i < 3; i++) ours.AddKill();
            for (int i = 0; i < 5; i++) best.AddKill();
            last.AddKill();
            standings.InitLives(2);
            last.SetLives(int.MaxValue);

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
            standings.GetTopTeams(5, 9, out int missingPlace);
            Assert.Equal(2, missingPlace);
        }

        // ---- J36 map, markers and compass ----

        [Fact]
        public void TheOpenMapZoomsWithTheWheelAndDragsOnlyAsFarAsItsZoomAllows()
        {
            var control = Make<MapControl>("MapControl");
            control.xScale = 100f;
            control.yScale = 50f;
            var map = new GameObject("Map").transform;
            map.SetParent(control.transform);
            var moving = new GameObject("Move").transform;
            moving.SetParent(map);
            map.gameObject.SetActive(false);
            Engine.RunFrame();

            Input.SetAxis("Mouse ScrollWheel", 1f);
            Engine.RunSeconds(0.2f);
            Assert.Equal(Vector3.one, map.localScale);

            map.gameObject.SetActive(true);
            Engine.RunSeconds(0.2f);
            Input.SetAxis("Mouse ScrollWheel", 0f);
            Engine.RunSeconds(2f);
            float zoom = map.localScale.x;
            Assert.InRange(zoom, 15f, 25f);

            Input.Hold(KeyCode.Mouse0);
            Input.SetAxis("Mouse X", 5f);
            Input.SetAxis("Mouse Y", -5f);
            Engine.RunSeconds(3f);

            Assert.Equal(Mathf.Sqrt(map.localScale.x - 1f) * 100f, moving.localPosition.x, 2);
            Assert.Equal(-Mathf.Sqrt(map.localScale.x - 1f) * 50f, moving.localPosition.y, 2);
        }
    }
}
