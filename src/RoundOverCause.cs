/// <summary>
/// Byte-backed round-end causes numbered 0 to 3, starting with TimeOut.
/// </summary>
public enum RoundOverCause : byte
{
	TimeOut = 0,
	Kill,
	BombExploded,
	BombDefused,
}
