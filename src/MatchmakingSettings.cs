/*
 * What the player searches a match with: match mode (solo or squad), game mode, whether the squad is
 * filled up with others, and for a private match its code. A struct: PhotonServerConnector keeps it
 * in a static field and sets its fields in place, and hands copies to the client.
 */
public struct MatchmakingSettings
{
	public MatchMode MatchMode;
	public GameMode GameMode;
	public bool FillUpSquad;
	public bool IsPrivate;
	public string PrivateCode;
}
