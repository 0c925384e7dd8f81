/// <summary>
/// Byte-backed enum with explicit values 0, 1 and 2, declared without the Flags attribute.
/// </summary>
public enum ServerFlags : byte
{
	ServerDown = 0,
	IncludeForce = 1,
	IsDamage = 2,
}
