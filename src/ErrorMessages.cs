/// <summary>
/// Holds the fixed player-facing texts shown when sign-in, anti-cheat checks, version checks,
/// matchmaking or a server connection fail, or when the player is kicked or banned. Every field is
/// static readonly and is filled once by the static constructor, so callers read a field and show
/// its text; no text is built or formatted at run time. Unlike const values, these are read from
/// this type at run time rather than copied into the calling code.
/// </summary>
public static class ErrorMessages
{
    public static readonly string TEST_VERSION;
    public static readonly string VAC_BANNED;
    public static readonly string AC_LAUNCH_FAILURE;
    public static readonly string KICK_INVALID_AUTH;
    public static readonly string KICK_BAN;
    public static readonly string KICK_CACHE_INVALID;
    public static readonly string KICK_CACHE_TIMEOUT;
    public static readonly string KICK_TIMEOUT_1;
    public static readonly string KICK_TIMEOUT_15;
    public static readonly string KICK_AGENT_TURNED_OFF;
    public static readonly string INVALID_VERSION;
    public static readonly string INVALID_VERSION_STEAM;
    public static readonly string PERMISSION_DENIED;
    public static readonly string STEAM_UNINITIALIZED;
    public static readonly string DISCONNECTED_BY_SERVER;
    public static readonly string FAILED_PLAYFAB_LOGIN;
    public static readonly string MATCHMAKING_FAILED;
    public static readonly string STILL_CONNECTING_TO_MASTER;
    public static readonly string SERVERS_BUSY;
    public static readonly string REJOIN_FAILED;
    public static readonly string KICK_FIRST_TIME_USING_CHEAT;
    public static readonly string KICK_FIRST_TIME_USING_CHEAT_After;

    /// <summary>
    /// Runs once, before the first read of any field, and assigns every text; a field left out here
    /// would stay null for every caller.
    /// </summary>
    static ErrorMessages()
    {
        TEST_VERSION = "This is a test version of the game: some things may not work yet.";
        VAC_BANNED = "You're VAC banned. This means that you are not allowed to play TABG online.";
        AC_LAUNCH_FAILURE = "Failed to launch Anti Cheat. Please restart the game in order to reboot Anti Cheat!";
        KICK_INVALID_AUTH = "Failed authentication! Please try again.";
        KICK_BAN = "You are banned and therefore no longer allowed to play online.";
        KICK_CACHE_INVALID = "Failed authentication, please try again!";
        KICK_CACHE_TIMEOUT = "Authentication timeout, please try again!";
        // The two timeout kicks differ in severity: this one asks the player to try again, while
        // KICK_TIMEOUT_15 announces a 15-minute temporary ban.
        KICK_TIMEOUT_1 = "You were kicked from the game! If you were doing something naughty, please stop it, otherwise try again!";
        KICK_TIMEOUT_15 = "You have been given a temporary 15 minute ban, come back in a while. If you were doing something you shouldn't have, please stop.";
        KICK_AGENT_TURNED_OFF = "Could not detect Anti Cheat, please restart the game in order to reboot Anti Cheat!";
        INVALID_VERSION = "You are running an old version of TABG. Please exit the game and restart Steam to allow it to update TABG";
        INVALID_VERSION_STEAM = "You are running a different version of TABG than the host. Cannot join lobby";
        PERMISSION_DENIED = "Permission to play denied. Please try again!";
        STEAM_UNINITIALIZED = "Could not detect Steam. Please restart the game using Steam!";
        DISCONNECTED_BY_SERVER = "You were disconnected by the server.";
        FAILED_PLAYFAB_LOGIN = "Login to playfab failed!";
        MATCHMAKING_FAILED = "Matchmaking failed, please try again! If it still doesn't work try pressing the Reload Menu button first.";
        STILL_CONNECTING_TO_MASTER = "Still connecting to region master server, wait until number of players is displayed in the bottom right before pressing Ready.";
        SERVERS_BUSY = "The server is busy, try again in a little while.";
        REJOIN_FAILED = "Failed To Rejoin!";
        // The two cheat texts are a pair: the first announces the temporary ban, and the _After
        // text says an earlier temporary ban was already detected.
        KICK_FIRST_TIME_USING_CHEAT = "Cheat attempt detected, you have been temporarily banned for 15 minutes. If you try something naughty again it will result in a permanent ban.";
        KICK_FIRST_TIME_USING_CHEAT_After = "Previous 15 minute temporary ban detected, come back in a while, and stop doing anything naughty that led up to this temporary ban.";
    }
}
