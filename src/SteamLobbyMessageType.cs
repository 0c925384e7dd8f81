/*
 * First byte of a Steam lobby chat message between squad members: JoinedRoom carries the room
 * the lobby owner joined, RequestStart the game mode a member asks the owner to start.
 */
public enum SteamLobbyMessageType : byte
{
    JoinedRoom,
    RequestStart
}
