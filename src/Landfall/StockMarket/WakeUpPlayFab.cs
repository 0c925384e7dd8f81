/*
 * Starts the stock-market manager on Awake, then logs in to PlayFab with a Steam session ticket in
 * Start. Because Awake runs before Start, the title-data listener is registered before the login.
 */
using Steamworks;
using System;
using System.Text;
using UnityEngine;

namespace Landfall.StockMarket
{
    public class WakeUpPlayFab : MonoBehaviour
    {
        private void Awake()
        {
            PlayFabStockMarketManager.Init();

        }
        public string GetSteamAuthTicket()
        {
            byte[] ticketRaw = new byte[1024];

            // The buffer holds up to 1024 bytes and is trimmed to the size Steam reports.
            SteamUser.GetAuthSessionTicket(ticketRaw, 1024, out uint ticketSize);
            Array.Resize(ref ticketRaw, (int)ticketSize);

            StringBuilder sb = new StringBuilder();
            foreach (byte b in ticketRaw)
            {
                // Two lowercase hex digits per byte, so a 234-byte ticket becomes 468 characters.
                sb.AppendFormat("{0:x2}", b);
            }

            return sb.ToString();
        }



        void Start()
        {
            // Without an initialized Steam client, no login is attempted.
            if (SteamManager.Initialized)
            {
                PlayFabManager.LoginWithSteam(GetSteamAuthTicket());
            }
        }
    }

}
