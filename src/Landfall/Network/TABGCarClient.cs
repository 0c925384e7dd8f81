/*
 * Mirrors one networked car on the client. It wraps each Seat in a TABGClientSeat and keeps a list
 * of damageable parts keyed by a byte part index. InitPart registers parts, and AssignDamageParts
 * later binds them to Damagable objects on the current Car whenever UpdateVisualCar swaps in a new
 * visual car. TakeDamage applies absolute health values arriving from the network. Seats can be
 * found by network index or by name, and UpdateSeats uses the names to reattach new Seat objects.
 * The damage callback passed to the constructor is stored in a static property, so the most
 * recently constructed car sets it for every instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Landfall.Network
{
    /// <summary>
    /// This class represents the car state as it exists in TABGClient.
    /// It holds any needed data from the car, and has additional functions 
    /// For updating the Visual driving object.
    /// </summary>
    public class TABGCarClient
    {
        public int NumberOfSeats { get => m_Seats.Length; }
        private TABGClientSeat[] m_Seats;
        public Car  CarReference { get; private set; }

        public int CarIndex { get; private set; }
        public int CarIdentifier { get; private set; }

        public TABGCarClient(Car c, Seat[] s, int i, int carID, Action<int,byte,float> a)
        {
            this.CarReference = c;
            this.CarIdentifier = carID;
            this.m_Seats = GetClientSeats(s);
            this.CarIndex = i;
            this.m_DamageParts = new List<TABGClientCarPart>();
            // PartDamageAction is static, so this assignment replaces the callback that every
            // existing car passes on in AssignDamageParts.
            PartDamageAction = a;


        }


        private TABGClientSeat[] GetClientSeats(Seat[] s)
        {
            int count = s.Length;
            TABGClientSeat[] tabgSeats = new TABGClientSeat[count];
            for (int i = 0; i < count; i++)
            {
                Seat seat = s[i];
                // A seat is flagged as the driver seat when its Seat has an inputHandler. Its
                // network index and name are copied now, so later lookups do not depend on the
                // Seat object.
                tabgSeats[i] = new TABGClientSeat(seat, seat.NetworkIndex,seat.name, seat.inputHandler != null);
            }
            return tabgSeats; 
        }

        /// <summary>
        /// Find a tabg seat by its seat network index...
        /// </summary>
        public TABGClientSeat FindSeat(int index)
        {
            // This is a linear search that returns the first seat with a matching network index,
            // or null if none matches.
            for (int i = 0, c = m_Seats.Length; i < c; i++)
            {
                if (this.m_Seats[i].NetworkIndex == index)
                    return this.m_Seats[i];
            }
            return null;
        }

        public TABGClientSeat GetSeat(int index)
        {
            // Indexes by array position, not by network index, so an index outside 0 to
            // NumberOfSeats - 1 throws.
            return this.m_Seats[index];
        }

        public void UpdateSeats(Seat[] s)
        {
            // Matches incoming seats to existing ones by name. A seat with an unknown name is
            // logged and skipped, so its client seat keeps its old Seat reference.
            for (int i = 0,c =  s.Length; i < c; i++)
            {
                string seatName = s[i].name;
                TABGClientSeat foundSeat = this.FindSeat(seatName);
                if (foundSeat == null)
                {
                    Debug.LogError("Cant find seat with name: " + seatName + " When updating seat for car: ",this.CarReference);
                    continue;
                }
                // UpdateSeatReference also writes the stored network index onto the new Seat, so
                // the replacement reports the same index as before.
                foundSeat.UpdateSeatReference(s[i]);
            }
        }

        private TABGClientSeat FindSeat(string seatName)
        {
            for (int i = 0, c = this.m_Seats.Length; i < c; i++)
            {
                if (this.m_Seats[i].SeatName == seatName)
                    return this.m_Seats[i];
            }
            return null;
        }

#region CAR_DAMAGE
        /// <summary>
        /// -------
        ///Car Damage
        /// -------
        /// </summary>
        private List<TABGClientCarPart> m_DamageParts;
        public static Action<int, byte, float> PartDamageAction { get; private set; }

        void AssignDamageParts()
        {
            for (int i = 0, c = this.m_DamageParts.Count; i < c; i++)
            {
                TABGClientCarPart part = this.m_DamageParts[i];
                // Each registered part is handed to the current Car with its index, health, name,
                // the car's index and the shared damage callback. The Car returns the Damagable it
                // finds for that part.
                Damagable damagable = this.CarReference.ApplyNetworkDamagable(part.PartIndex, part.PartHealth, part.PartName, this.CarIndex, PartDamageAction);
                if (damagable == null) Debug.LogError("Cant find carPart with Name: " + part.PartName);

                part.UpdateDamagableObject(damagable);
            }
        }

        public void UpdateVisualCar(Car c)
        {
            // The car index is assigned to the new Car before the parts are bound, so it is
            // already in place when AssignDamageParts passes it to ApplyNetworkDamagable.
            this.CarReference = c;
            this.CarReference.AssignIndex(this.CarIndex);
            AssignDamageParts();
        }

        public void InitPart(byte partIndex,float partHealth,string partName)
        {
            TABGClientCarPart part = new TABGClientCarPart(partIndex, partHealth, partName);

            TABGClientCarPart existingPart = this.m_DamageParts.Find((TABGClientCarPart p) =>
            {
                return p.PartIndex == partIndex;
            });

            // A duplicate part index is rejected with an error and the first registration is kept.
            // For example, InitPart(3, 100, "a") followed by InitPart(3, 50, "b") leaves part 3
            // with health 100 and name "a".
            if (existingPart != null)
            {
                Debug.LogError("Part with index: " + partIndex + " Has already been inited..");
                return;
            }

            this.m_DamageParts.Add(part);
        }

        public void TakeDamage(byte partIndex, float newPartHealth)
        {
            TABGClientCarPart part = this.m_DamageParts.Find((TABGClientCarPart p) =>
            {
                return p.PartIndex == partIndex;
            });

            if (part == null)
            {
                Debug.LogError("Cant find car part with index: " + partIndex);
                return;
            }
            // newPartHealth is the part's new absolute health, not a damage amount. It is stored
            // on the part and then pushed to the bound Damagable.
            part.UpdatePartHealth(newPartHealth);
            part.DamageObject.NetworkDamage(newPartHealth);
        }

        #endregion
    }

}
