/// <summary>
/// Byte-backed enum with three members, numbered 0 to 2 implicitly.
/// </summary>
public enum BulletEffectType : byte
{
	Nothing = 0,
	GoodBeat,
	BadBeat,
}
