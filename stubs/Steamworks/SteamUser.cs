// Stand-in for Steamworks.NET's SteamUser: the local user's id and auth session tickets.
using System;

namespace Steamworks
{
    public static class SteamUser
    {
        private static uint s_NextTicket = 1;

        public static CSteamID GetSteamID()
        {
            SteamAPI.EnsureInitialized();
            return SteamAPI.LocalUser;
        }

        /// <summary>Writes a ticket (the local user's id, then the ticket's handle) and posts
        /// GetAuthSessionTicketResponse_t for it. Handles are never reused in this process.</summary>
        public static HAuthTicket GetAuthSessionTicket(byte[] pTicket, int cbMaxTicket, out uint pcbTicket)
        {
            SteamAPI.EnsureInitialized();
            var handle = new HAuthTicket { m_HAuthTicket = s_NextTicket++ };
            byte[] ticket = new byte[12];
            BitConverter.GetBytes(SteamAPI.LocalUser.m_SteamID).CopyTo(ticket, 0);
            BitConverter.GetBytes(handle.m_HAuthTicket).CopyTo(ticket, 8);
            if (pTicket == null || cbMaxTicket < ticket.Length || pTicket.Length < ticket.Length)
            {
                pcbTicket = 0;
                return new HAuthTicket();
            }
            ticket.CopyTo(pTicket, 0);
            pcbTicket = (uint)ticket.Length;
            SteamAPI.Post(new GetAuthSessionTicketResponse_t { m_hAuthTicket = handle, m_eResult = EResult.k_EResultOK });
            return handle;
        }
    }
}
