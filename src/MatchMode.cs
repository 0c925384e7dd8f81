/// <summary>
/// Byte-backed match sizes: SOLO is 0 and SQUAD is 1.
/// </summary>
public enum MatchMode : byte
{
	SOLO = 0,
	SQUAD,
}
