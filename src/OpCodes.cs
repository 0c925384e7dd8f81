/*
 * Operation codes of the game's requests outside TABGPhoton.Common.OperationCode: the player-init
 * request PhotonServerConnector.RequestInit sends once it is in a room, numbered after them.
 */
public static class OpCodes
{
	public const byte RPC_PLAYER_INIT = 5;
}
