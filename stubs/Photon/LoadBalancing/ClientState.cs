// Stand-in for the network client library's ExitGames.Client.Photon.LoadBalancing.ClientState and
// ServerConnection: where the load-balancing client is in its connect/lobby/room workflow, and which
// server it talks to.
namespace ExitGames.Client.Photon.LoadBalancing
{
    public enum ClientState
    {
        PeerCreated,
        ConnectingToMasterserver,
        Authenticating,
        ConnectedToMaster,
        JoinedLobby,
        Joining,
        Joined,
        Leaving,
        Disconnecting,
        Disconnected
    }

    public enum ServerConnection
    {
        MasterServer,
        GameServer
    }
}
