// Stand-in for the game's additions to the network client library's
// ExitGames.Client.Photon.LoadBalancing.OperationCode: the parameter keys of the player-init request
// (a code byte under 19 and the data bytes under 18, as the game's other raw requests send them).
namespace ExitGames.Client.Photon.LoadBalancing
{
    public class OperationCode
    {
        public const byte PLAYER_INIT_DATA = 18;
        public const byte PLAYER_INIT_TOKEN = 19;
    }
}
