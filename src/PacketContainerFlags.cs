/*
 * Which parts of a movement update changed and are sent: one bit per part (player position,
 * rotation and direction; car position, rotation and input), read back from one byte; All is every part.
 */
using System;

[Flags]
public enum PacketContainerFlags : byte
{
	Nothing = 0,
	PlayerPosition = 1 << 0,
	PlayerRotation = 1 << 1,
	PlayerDirection = 1 << 2,
	CarPosition = 1 << 3,
	CarRotation = 1 << 4,
	CarInput = 1 << 5,
	All = PlayerPosition | PlayerRotation | PlayerDirection | CarPosition | CarRotation | CarInput
}
