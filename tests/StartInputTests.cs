// The start's mouse and drag lines, run through its input path in its offline scene.
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StartInputTests : PlayerSceneTest
    {
        /// <summary>
        /// Feeds the script's lines to the host's input loop and returns all the text it wrote,
        /// including what "show" lists.
        /// </summary>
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

            // "mouse 0 -16" tilts the view down onto the rifle, F picks it up, the wait lets that
            // finish, and "show" reports the held item and a view direction of about (0, -0.7,
            // 0.8).
            string shown = Run("mouse 0 -16\nF\nwait 60\nshow\n");

            Assert.Matches(@"player Player: .* holds Rifle, looks from .* along \(0, -0\.7, 0\.8\)", shown);
            AssertNoExceptions();
        }

        [Fact]
        public void HOpensTheBandageGameWhoseClickHealsTenOnlyWhereMouseLinesBroughtTheHandOntoABobo()
        {
            Player player = Spawn();
            PlayerDeath death = player.m_playerDeath;
            // An upward hit of 30 at the hip lowers health. The 20 frames let the hit settle
            // before the value saved in hurt is compared.
            death.TakeDamage(Vector3.up * 30f, player.m_hip.transform.position);
            float hurt = death.health;
            Frames(20);

            // H opens the bandage game, and a click with the hand where it starts heals nothing.
            // Only after "mouse 0 -15" moves the hand does a click add 10, and Mouse1 closes the
            // game.
            Run("H\nwait 1\nMouse0\nwait 1\n");
            Assert.Equal(hurt, death.health);
            Run("mouse 0 -15\nMouse0\nwait 1\n");
            Assert.Equal(hurt + 10f, death.health, 3);
            Run("Mouse1\nwait 1\n");
            Assert.False(Minigame_Healing.isHealing);
            AssertNoExceptions();
        }

        [Fact]
        public void ADragLineOfTheRiflesSlotOntoTheGroundDropsItThere()
        {
            Arm(Spawn());

            // Tab opens the inventory, and the drag moves the Weapon02 slot onto the NearbyRaycast
            // area. After five frames the player holds nothing and the rifle lies on the ground as
            // an item.
            string shown = Run("Tab\ndrag Weapon02 NearbyRaycast\nwait 5\nshow\n");

            Assert.Contains("holds nothing, looks from", shown);
            Assert.Contains("item Rifle: at", shown);
            AssertNoExceptions();
        }
    }
}
