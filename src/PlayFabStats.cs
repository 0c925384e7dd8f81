/// <summary>
/// Byte-backed stat identifiers numbered 0 through 6, with None first.
/// </summary>
public enum PlayFabStats : byte
{
	None = 0,
	PlayerKills,
	PlayerDeaths,
	PlayerMatchWins,
	PlayerMatchLosses,
	PlayerXP,
	PlayerLevel,
}
