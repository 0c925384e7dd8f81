/// <summary>
/// Ranged shares Gun's value 0, so the two are interchangeable and Melee is 1.
/// </summary>
public enum WeaponType : byte
{
	Gun = 0,
	Ranged = Gun,
	Melee,
}
