/// <summary>
/// Byte-backed effects numbered 0 to 2, starting with Tase.
/// </summary>
public enum WeaponEffect : byte
{
	Tase = 0,
	Skydiving,
	Misc,
}
