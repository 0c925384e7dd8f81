/// <summary>
/// Byte-backed states numbered 0 through 9 in declaration order, starting at WaitingForPlayers.
/// </summary>
public enum GameState : byte
{
	WaitingForPlayers = 0,
	CountDown,
	Flying,
	Started,
	Ended,
	OpenDoors,
	RoundOver,
	Intermission,
	Voting,
	VotingOver,
}
