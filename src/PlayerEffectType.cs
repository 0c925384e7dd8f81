/// <summary>
/// Byte-backed effect kinds numbered 0 through 4, starting with MovementSlow.
/// </summary>
public enum PlayerEffectType : byte
{
	MovementSlow = 0,
	Fire,
	Storm,
	Poison,
	AssassinPoison,
}
