// The start's mouse and drag lines, run through its input path in its offline scene.
using System.IO;
using Xunit;

namespace Tests
{
    public class StartInputTests : PlayerSceneTest
    {
        private static string Run(string script)
        {
            var output = new StringWriter();
            Host.Program.Run(new StringReader(script), output);
            return output.ToString();
        }

        [Fact]
        public void AMouseLineTiltsTheViewDownOntoTheRifleThatFThenPicksUp()
        {
            Spawn();

            string shown = Run("mouse 0 -16\nF\nwait 60\nshow\n");

            Assert.Matches(@"player Player: .* holds Rifle, looks from .* along \(0, -0\.7, 0\.8\)", shown);
            AssertNoExceptions();
        }

        [Fact]
        public void ADragLineOfTheRiflesSlotOntoTheGroundDropsItThere()
        {
            Arm(Spawn());

            string shown = Run("Tab\ndrag Weapon02 NearbyRaycast\nwait 5\nshow\n");

            Assert.Contains("holds nothing, looks from", shown);
            Assert.Contains("item Rifle: at", shown);
            AssertNoExceptions();
        }
    }
}
