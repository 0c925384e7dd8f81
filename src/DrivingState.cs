/*
 * Byte-backed flags: InsideCar, Driving and Slow are separate bits that can be combined.
 */
using System;

[Flags]
public enum DrivingState : byte
{
	None = 0,
	InsideCar = 1 << 0,
	Driving = 1 << 1,
	Slow = 1 << 2
}
