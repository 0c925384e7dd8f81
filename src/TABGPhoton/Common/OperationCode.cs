/*
 * The codes of the operations the client sends. The lobby and room operations keep the
 * load-balancing protocol's numbers; the game's own operations are numbered from 1 (the player-init
 * request, OpCodes.RPC_PLAYER_INIT, follows them).
 */
namespace TABGPhoton.Common
{
    public enum OperationCode : byte
    {
        EVENT = 1,
        RPCCall = 2,
        NewHitEvent = 3,
        Ping = 4,

        JoinRandomGame = 225,
        JoinGame = 226,
        CreateGame = 227,
        LeaveLobby = 228,
        JoinLobby = 229,
        Authenticate = 230,
        AuthenticateOnce = 231,
        RaiseEvent = 253,
        Leave = 254,
        Join = 255
    }
}
