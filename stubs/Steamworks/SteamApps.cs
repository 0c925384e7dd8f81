// Stand-in for Steamworks.NET's SteamApps: the local user has no VAC ban on record.
namespace Steamworks
{
    public static class SteamApps
    {
        public static bool BIsVACBanned()
        {
            SteamAPI.EnsureInitialized();
            return false;
        }
    }
}
