// Curses and blessings in a joined Battle Royale match: the blessings the server gives (loot items of
// the start's loot table), a curse the server's respawn carries, and the scene's altar.
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Host;
using Landfall.Network;
using TABGPhoton.Common;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test joins a match with nothing added to the scene, then drives the client by sending
    /// it server events and reads back the requests it sent to the server.
    /// </summary>
    public class BlessingTests : MatchTest
    {
        /// <summary>The loot item of blessing n (after the seven items of the loot table).</summary>
        private static int BlessingItem(int n) => LootPrefabs.Bomb + 1 + n;

        [Fact]
        public void TheBlessingsTheServerGivesChangeTheStatsAndTheDashSyncsThroughTheServer()
        {
            JoinMatch(() => { });
            // The event carries the player index and then one item per blessing slot. Slot 0 gets
            // blessing 4, which the test expects as a 1.3 speed multiplier, slot 1 gets blessing
            // 5, the dash, and -1 leaves slot 2 empty.
            Send(EventCode.BlessingRecieved, w =>
            {
                w.Write(LocalIndex);
                w.Write(BlessingItem(4));
                w.Write(BlessingItem(5));
                w.Write(-1);
            });
            Player player = Player.localPlayer;
            Assert.Equal(1.3f, player.stats.speedMultiplier, 3);
            Assert.IsType<Blessing_Dash>(player.GetComponent<CurseHandler>().currentBlessings[1].GetComponent<Blessing_Dash>());

            // A tap of sprint dashes along the view and asks the server to sync it; the server's answer
            // reaches the dash's watcher (its index: the player's, plus 10000 for each slot from 1).
            Engine.RunSeconds(0.5f);
            // The hip's z is read after half a second of settling, so the dash's push along z is
            // measured from rest; the test expects more than 0.5 units.
            float before = player.m_hip.transform.position.z;
            Input.Press(KeyCode.LeftShift);
            Engine.RunSeconds(0.5f);
            Assert.True(player.m_hip.transform.position.z - before > 0.5f, player.m_hip.transform.position.ToString());
            // Assert.Single also proves that one sprint tap sends exactly one sync request.
            byte[] request = Assert.Single(Sent(SubOpCode.SendRemoveSyncEvent));
            // The dash sits in slot index 1, which counts as the second slot from 1, so 2 × 10000
            // is added: LocalIndex + 20000 in the request's first four bytes.
            Assert.Equal(20000 + LocalIndex, System.BitConverter.ToInt32(request, 0));
            var heard = new List<bool>();
            // The listener is attached before the echo is sent, so the single true it raises is
            // caught.
            player.GetComponentInChildren<Blessing_Dash>().GetComponent<ProjectileSyncWatcher>().DoStuffWithBoolAction += b => heard.Add(b);
            // The request bytes are sent back unchanged as the server's sync event, which carries
            // the same index to the watcher.
            Send(EventCode.SpawnProjectileSync, w => w.Write(request));
            Engine.RunFrame();
            Assert.Equal(new[] { true }, heard);
        }

        [Fact]
        public void ABlessingItemDraggedOntoASlotAndThenOntoTheNextAsksForEachChange()
        {
            JoinMatch(() => { });
            // The server hands the local player one dash blessing item (blessing 5).
            Send(EventCode.WeaponPickup, w =>
            {
                w.Write(LocalIndex);
                w.Write(100);
                w.Write(BlessingItem(5));
                w.Write(1);
                w.Write((byte)128);
            });
            // The console commands open the inventory, drag the item from the inventory into the
            // first slot and then from the first slot to the second, with 0.1 s run before each
            // command.
            foreach (string line in new[] { "Tab", "drag Blessing_of_Dash Blessing01", "drag Blessing01 Blessing02" })
            {
                Engine.RunSeconds(0.1f);
                Host.Commands.Execute(line, System.IO.TextWriter.Null);
            }
            Engine.RunSeconds(0.1f);

            // The same blessing moved to another slot is a change too, though the items add up as before.
            List<byte[]> requests = Sent(CustomSubOpCodes.ChangeBlessings);
            Assert.Equal(2, requests.Count);
            // Each request has one leading byte and then three int32 slot items at offsets 1, 5
            // and 9; after the second drag only slot 1 holds blessing 5.
            Assert.Equal(new[] { -1, BlessingItem(5), -1 }, Enumerable.Range(0, 3).Select(i => System.BitConverter.ToInt32(requests[1], 1 + 4 * i)));
        }

        [Fact]
        public void ACurseTheRespawnCarriesStopsTheJumpUntilItIsCleansed()
        {
            JoinMatch(() => { });
            // The local player comes back at the origin with curse 5, no jump.
            Send(EventCode.Respawn, w =>
            {
                w.Write((byte)1);
                w.Write(LocalIndex);
                w.Write(LocalIndex);
                w.Write(100f);
                w.Write(0f);
                w.Write(0f);
                w.Write(0f);
                w.Write(0f);
                // The last byte is the curse index; curse 5 is named No jump, and the cleanse
                // below names the same number.
                w.Write((byte)5);
            });
            // Two seconds let the respawned body land before the ground height is read.
            Engine.RunSeconds(2f);
            Player player = Player.localPlayer;
            Assert.Equal("No jump", Assert.Single(player.GetComponent<CurseHandler>().currentCurses).curseName);
            float ground = player.m_hip.transform.position.y;
            Input.Press(KeyCode.Space);
            Engine.RunSeconds(0.3f);
            // A rise of less than 0.1 units after a Space press shows that the jump is blocked.
            Assert.True(player.m_hip.transform.position.y - ground < 0.1f, player.m_hip.transform.position.ToString());

            // The cleanse carries the player index and the curse index 5 that the respawn added.
            Send(EventCode.CurseCleansed, w =>
            {
                w.Write(LocalIndex);
                w.Write((byte)5);
            });
            Engine.RunSeconds(1f);
            Assert.Empty(player.GetComponent<CurseHandler>().currentCurses);
            Input.Press(KeyCode.Space);
            Engine.RunSeconds(0.3f);
            // Once the curse is cleansed, the same press must lift the hip more than 0.3 units
            // above the recorded ground height.
            Assert.True(player.m_hip.transform.position.y - ground > 0.3f, player.m_hip.transform.position.ToString());
        }

        [Fact]
        public void WithASoulTheAltarOpensTheBlessingsMenuAndTheChosenBlessingIsAskedFor()
        {
            JoinMatch(() => { });
            // One soul is given, and the last assert expects the bless to have spent it.
            Send(EventCode.WeaponPickup, w =>
            {
                w.Write(LocalIndex);
                w.Write(100);
                w.Write(LootPrefabs.Soul);
                w.Write(1);
                w.Write((byte)0);
            });
            // The player steps right, walks up to the altar ahead of it and uses it.
            Input.Hold(KeyCode.D);
            Engine.RunSeconds(0.53f);
            Input.Release(KeyCode.D);
            Engine.RunSeconds(0.67f);
            Input.Hold(KeyCode.W);
            Engine.RunSeconds(1f);
            Input.Release(KeyCode.W);
            Engine.RunSeconds(0.5f);
            Input.Press(KeyCode.F);
            Engine.RunFrame();
            Assert.True(BlessingsMenu.IsOpen);

            Click("Bless");
            Engine.RunFrame();
            // The blessing on the first button is read before the click, so the request can be
            // checked against its database index.
            Curse offered = GameObject.Find("Blessing1").GetComponent<BlessingButton>().myBlessing;
            Click("Blessing1");
            Engine.RunFrame();
            Click("Slot2");
            Assert.False(BlessingsMenu.IsOpen);
            byte[] request = Assert.Single(Sent(CustomSubOpCodes.ChangeBlessings));
            // The request is three bytes: the player index, slot 2 from the Slot2 click, and the
            // chosen blessing's index in the curse database.
            Assert.Equal(new byte[] { LocalIndex, 2, (byte)CurseDatabase.Instance.GetBlessingIndex(offered) }, request);
            Assert.Equal(0, Player.localPlayer.m_inventory.GetCountOfSoulsInInventory());
        }

        /// <summary>Clicks the start's active button of that name, or the one showing that text, and runs a frame.</summary>
        private static void ClickLine(string name)
        {
            Host.Commands.Execute("click " + name, System.IO.TextWriter.Null);
            Engine.RunFrame();
        }

        [Fact]
        public void AtTheAltarCleanseListsTheCurseAndReviveTheDeadMateTheClickAsksForAndCloseLeavesTheMenu()
        {
            JoinMatch(() => { });
            // Player 7, Bob, joins with LocalIndex as his second value, and the Revive list later
            // offers him.
            OtherPlayerJoins(7, LocalIndex, "Bob");
            // Curse 5, No jump, is added directly rather than through a respawn, so Cleanse has a
            // curse to list.
            Player.localPlayer.GetComponent<Landfall.Network.NetworkPlayer>().AddCurse(5);
            Send(EventCode.WeaponPickup, w =>
            {
                w.Write(LocalIndex);
                w.Write(100);
                w.Write(LootPrefabs.Soul);
                w.Write(4);
                w.Write((byte)0);
            });
            // Player 7 is reported dead, so Revive lists him.
            Send(EventCode.PlayerIsDead, w =>
            {
                w.Write((byte)7);
                w.Write((byte)255);
                w.Write((byte)255);
                w.Write((byte)0);
                w.Write(0);
                w.Write(false);
            });
            Altar altar = Object.FindObjectOfType<Altar>();

            altar.Interact();
            ClickLine("Cleanse");
            ClickLine("No jump");
            Assert.False(BlessingsMenu.IsOpen);
            // RemoveCurse carries the player index and then curse 5.
            Assert.Equal(new byte[] { LocalIndex, 5 }, Assert.Single(Sent(CustomSubOpCodes.RemoveCurse)));

            altar.Interact();
            ClickLine("Revive");
            ClickLine("Bob");
            Assert.False(BlessingsMenu.IsOpen);
            // RespawnTeamMate carries an int32 zero followed by the dead mate's index, 7.
            Assert.Equal(new byte[] { 0, 0, 0, 0, 7 }, Assert.Single(Sent(CustomSubOpCodes.RespawnTeamMate)));

            altar.Interact();
            // Interact puts the player into interface mode, and Close must both hide the menu and
            // leave that mode.
            Assert.True(Player.IsInterface());
            ClickLine("Close");
            Assert.False(BlessingsMenu.IsOpen);
            Assert.False(Player.IsInterface());
        }
    }
}
