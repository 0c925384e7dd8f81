/*
 * Holds the client-side record of one car seat: its network index, name, driver flag, current Seat
 * object and the player occupying it, if any. EjectOccupant clears the occupant by setting it to
 * null.
 */
using UnityEngine;


namespace Landfall.Network
{
    public class TABGClientSeat
    {
        public bool DriverSeat { get; private set; }
        public int NetworkIndex { get; private set; }
        public TABGPlayerClient Occupant { get; private set; }
        public string SeatName { get; private set; }
        public Seat SeatReference { get; private set; }

        public TABGClientSeat(Seat s,int index, string seatName, bool driverSeat)
        {
            this.SeatReference = s;
            this.NetworkIndex = index;
            this.SeatName = seatName;
            this.DriverSeat = driverSeat;
        }

        public void EjectOccupant()
        {
            this.Occupant = null;
        }

        public void SetOccupant(TABGPlayerClient c)
        {
            this.Occupant = c;
        }

        public void UpdateSeatReference(Seat s)
        {
            // Copies the stored network index onto the replacement Seat before swapping
            // references, so the new object keeps the index this seat was created with.
            s.SetNetworkIndex(NetworkIndex);
           
            this.SeatReference = s;
        }
    }
}
