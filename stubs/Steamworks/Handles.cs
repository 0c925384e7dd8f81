// Stand-in for Steamworks.NET's small handle types: AppId_t, CGameID, HAuthTicket, SteamAPICall_t.
namespace Steamworks
{
    public struct AppId_t
    {
        public uint m_AppId;

        public AppId_t(uint value)
        {
            m_AppId = value;
        }

        public static bool operator ==(AppId_t x, AppId_t y) => x.m_AppId == y.m_AppId;
        public static bool operator !=(AppId_t x, AppId_t y) => !(x == y);
        public override bool Equals(object other) => other is AppId_t id && id == this;
        public override int GetHashCode() => m_AppId.GetHashCode();
    }

    public struct CGameID
    {
        public ulong m_GameID;

        /// <summary>The application id is the low 24 bits of a game id.</summary>
        public AppId_t AppID() => new AppId_t((uint)(m_GameID & 0xFFFFFF));
    }

    public struct HAuthTicket
    {
        public uint m_HAuthTicket;
    }

    public struct SteamAPICall_t
    {
        public ulong m_SteamAPICall;
    }
}
