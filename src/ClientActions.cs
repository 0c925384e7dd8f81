/*
 * Parameter keys of the server's events that PhotonServerHandler reads by name: the packed payload
 * (the same key 17 its other handlers read) and the two player ids of a join event, the one it is
 * addressed to and the one that joined.
 */
public static class ClientActions
{
	public const byte JoinRequestFacebookIDKey = 13;
	public const byte JoinRequestPlayFabIDKey = 14;
	public const byte SwedishDataKey = 17;
}
