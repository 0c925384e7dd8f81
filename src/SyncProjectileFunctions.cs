/*
 * Byte-backed kinds numbered 0 through 5, starting with Int.
 */
using System;

public enum SyncProjectileFunctions : byte
{
	Int = 0,
	String,
	Vector3,
	Float,
	Bool,
	RigidBody
}
