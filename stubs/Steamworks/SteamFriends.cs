// Stand-in for Steamworks.NET's SteamFriends: the local user's persona name (from the backend
// settings file) and an empty friends list.
namespace Steamworks
{
    public static class SteamFriends
    {
        public static string GetPersonaName()
        {
            SteamAPI.EnsureInitialized();
            return PlayFab.Internal.LocalSettings.PersonaName;
        }

        /// <summary>The local user's name; Steam's "[unknown]" for anyone else, since no one else is known here.</summary>
        public static string GetFriendPersonaName(CSteamID steamIDFriend)
        {
            SteamAPI.EnsureInitialized();
            return steamIDFriend == SteamAPI.LocalUser ? PlayFab.Internal.LocalSettings.PersonaName : "[unknown]";
        }

        public static int GetFriendCount(EFriendFlags iFriendFlags)
        {
            SteamAPI.EnsureInitialized();
            return 0;
        }

        public static CSteamID GetFriendByIndex(int iFriend, EFriendFlags iFriendFlags)
        {
            SteamAPI.EnsureInitialized();
            return new CSteamID(0);
        }

        public static bool GetFriendGamePlayed(CSteamID steamIDFriend, out FriendGameInfo_t pFriendGameInfo)
        {
            SteamAPI.EnsureInitialized();
            pFriendGameInfo = new FriendGameInfo_t();
            return false;
        }
    }
}
