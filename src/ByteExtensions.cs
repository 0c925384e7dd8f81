/*
 * Bit flags in one byte, as the network code packs movement and damage flags: SetBit returns the
 * byte with the bit at the position (0 = lowest) set, IsBitSet tells whether it is set.
 */
public static class ByteExtensions
{
	public static bool IsBitSet(this byte value, int position)
	{
		return (value & (1 << position)) != 0;
	}

	public static byte SetBit(this byte value, int position)
	{
		return (byte)(value | (1 << position));
	}
}
