/*
 * Holds one player's name, Photon ID, gear array and ready flag, all set by the constructor;
 * afterwards only the ready flag can change, through UpdateReady.
 */
namespace Landfall.Network
{
    public class SteamPlayerWrapper
    {
        public int[] GearData { get; private set; }

        public string PlayerName { get; private set; }

        public string PhotonID { get; private set; }

        public bool Ready { get; private set; }

        public SteamPlayerWrapper(string playerName, string photonID, int[] gearData, bool ready)
        {
            this.PlayerName = playerName;
            this.PhotonID = photonID;
            // The array reference is kept, not copied, so later edits to it by the caller show
            // through GearData.
            this.GearData = gearData;
            this.Ready = ready;
        }

        public void UpdateReady(bool ready)
        {
            this.Ready = ready;
        }
    }
}
