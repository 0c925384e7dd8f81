// J37 the match HUD's team standings and J36 the map, markers and compass.
using System.Linq;
using Landfall.Network;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class HudTests : EngineTest
    {
        public HudTests()
        {
            PhotonServerConnector.GoOffline();
        }

        // ---- J37 HUD and scoreboards ----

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
