public enum WeaponType : byte
{
	Gun = 0,
	Melee,
}
