/// <summary>
/// Byte-backed seat actions: GetIn is 0 and GetOut is 1.
/// </summary>
public enum SeatAction : byte
{
	GetIn = 0,
	GetOut,
}
