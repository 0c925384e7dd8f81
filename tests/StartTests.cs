// The start in a match: an "event" line plays the server's part and "show" lists what it brought.
using System.IO;
using ExitGames.Client.Photon;
using Landfall.Network;
using Xunit;

namespace Tests
{
    public class StartTests : EngineTest
    {
        [Fact]
        public void AnEventLineOfAnotherPlayerJoiningSpawnsThePlayerThatShowLists()
        {
            LocalGameServer.OpenRoom("Match", new Hashtable { { TABGKeys.MATCHMODE_KEY, (byte)MatchMode.SOLO }, { TABGKeys.GAMEMODE_KEY, (byte)GameMode.BattleRoyale }, { TABGKeys.PLAYER_COUNT_KEY, 50 } }, 5);
            Host.Program.Start(DataFolder);
            var output = new StringWriter();

            Host.Program.Run(new StringReader("Escape\nwait 30\nclick OK\nclick Ready\nclick BattleRoyale\nwait 10\n" +
                "event PlayerJoined b:7 b:7 s:Ann_Lee s:ann i:0 false i:0\nshow\n"), output);

            Assert.Contains("player 7 Ann Lee (group 7): no body, health 100, alive", output.ToString());
        }
    }
}
