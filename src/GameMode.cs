/// <summary>
/// Byte-backed game modes numbered 0 through 4; BattleRoyale is 0.
/// </summary>
public enum GameMode : byte
{
	BattleRoyale = 0,
	Brawl,
	Test,
	Bomb,
	Deception,
}
