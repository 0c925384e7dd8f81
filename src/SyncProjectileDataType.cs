/*
 * Byte-backed payload shapes numbered from None at 0 through ByteBool at 10.
 */
using System;

public enum SyncProjectileDataType : byte
{
	None,
	Int,
	String,
	Vector3,
	Vector3Vector3,
	Float,
	Bool,
	RigidBody,
	RigidBodyVector3,
	Byte,
	ByteBool,
}
