/*
 * Byte-backed flags enum: TokyoDrift and Honking are separate bits and can be combined.
 */
using System;

[Flags]
public enum CarDrivingState : byte
{
	None = 0,
	TokyoDrift = 1 << 0,
	Honking = 1 << 1
}
