/*
 * Key names shared by the menu and the match: the room properties matchmaking writes and reads
 * (match mode, game mode, map, player count, private flag, room code) and the saved settings
 * (match mode, region and whether the region was picked automatically).
 */
public static class TABGKeys
{
	public static readonly string MATCHMODE_KEY = "MatchMode";
	public static readonly string GAMEMODE_KEY = "GameMode";
	public static readonly string MAP_KEY = "Map";
	public static readonly string PLAYER_COUNT_KEY = "PlayerCount";
	public static readonly string PRIVATE_GAME_KEY = "Private";
	public static readonly string ROOM_CODE_KEY = "RoomCode";
	public static readonly string REGION_KEY = "Region";
	public static readonly string AUTO_REGION_KEY = "AutoRegion";
}
