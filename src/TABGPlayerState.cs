/*
 * Byte-backed flags: Buff and Transcended are separate bits that can be combined.
 */
using System;

[Flags]
public enum TABGPlayerState : byte
{
	None = 0,
	Buff = 1 << 0,
	Transcended = 1 << 1
}
