/*
 * Why connecting or matchmaking failed; PhotonServerConnector turns each into the message it shows.
 */
public enum ConnectionError
{
	None,
	Master,
	BadApp,
	RoomJoin,
	RoomCreationFailed,
	GameNotFound,
	ServerBusy,
	CantFindPrivateMatch,
	NoCode
}
