// Stand-in for Steamworks.NET's CSteamID: a 64-bit Steam id (universe, account type, instance, account number).
using System;

namespace Steamworks
{
    public struct CSteamID : IEquatable<CSteamID>
    {
        // Account types kept in bits 52-55 of the id.
        internal const uint AccountTypeIndividual = 1;
        internal const uint AccountTypeChat = 7;

        public ulong m_SteamID;

        public CSteamID(ulong steamID)
        {
            m_SteamID = steamID;
        }

        internal static CSteamID Make(uint accountType, uint instance, uint accountId)
        {
            // Universe 1 (public) in bits 56-63, instance in bits 32-51.
            return new CSteamID((1UL << 56) | ((ulong)accountType << 52) | ((ulong)(instance & 0xFFFFF) << 32) | accountId);
        }

        private uint AccountType => (uint)(m_SteamID >> 52) & 0xF;
        private uint Universe => (uint)(m_SteamID >> 56);
        private uint AccountId => (uint)m_SteamID;

        public bool IsValid()
        {
            return Universe != 0 && AccountId != 0 && (AccountType == AccountTypeIndividual || AccountType == AccountTypeChat);
        }

        /// <summary>
        /// This stub treats every valid chat-type id as a lobby. Steamworks.NET also requires the
        /// lobby flag in the instance bits, so a plain chat room id gives false there but true
        /// here.
        /// </summary>
        public bool IsLobby()
        {
            return IsValid() && AccountType == AccountTypeChat;
        }

        public static bool operator ==(CSteamID x, CSteamID y) => x.m_SteamID == y.m_SteamID;
        public static bool operator !=(CSteamID x, CSteamID y) => !(x == y);

        public bool Equals(CSteamID other) => m_SteamID == other.m_SteamID;
        public override bool Equals(object other) => other is CSteamID id && Equals(id);
        public override int GetHashCode() => m_SteamID.GetHashCode();
        public override string ToString() => m_SteamID.ToString();
    }
}
