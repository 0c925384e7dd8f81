/*
 * Packs directions and rotations into few bytes for the network and unpacks them.
 * A direction (each component in -1..1) becomes three bytes, one per component, 0 being exact.
 * A rotation is sent by its three smallest components: the first byte is the index (0-3) of the
 * largest component, then three 16-bit values; the largest is rebuilt from the unit length. A
 * rotation with one component 1 and the others 0 (the identity, or a half turn about an axis) is
 * one byte, 4 + the index of that component. Readers test that first byte: 4 or more means no more.
 */
using System;
using UnityEngine;

public static class NetworkOptimizationHelper
{
	private const float DirectionScale = 127f;
	private const float ComponentRange = 0.70710678f;
	private const float ComponentScale = 32767f;

	public static byte[] OptimizeDirection(Vector3 direction)
	{
		return new[] { PackUnit(direction.x), PackUnit(direction.y), PackUnit(direction.z) };
	}

	public static Vector3 ConstructDirection(byte[] bytes)
	{
		return new Vector3(UnpackUnit(bytes[0]), UnpackUnit(bytes[1]), UnpackUnit(bytes[2]));
	}

	public static byte[] OptimizeQuaternion(Quaternion rotation)
	{
		float[] q = Normalized(rotation);
		int largest = 0;
		for (int i = 1; i < 4; i++)
		{
			if (Math.Abs(q[i]) > Math.Abs(q[largest])) largest = i;
		}
		float sign = q[largest] < 0f ? -1f : 1f;
		var packed = new short[3];
		bool allZero = true;
		for (int i = 0, j = 0; i < 4; i++)
		{
			if (i == largest) continue;
			packed[j] = (short)Mathf.RoundToInt(Mathf.Clamp(q[i] * sign / ComponentRange, -1f, 1f) * ComponentScale);
			allZero &= packed[j] == 0;
			j++;
		}
		if (allZero) return new[] { (byte)(4 + largest) };
		var bytes = new byte[7];
		bytes[0] = (byte)largest;
		for (int j = 0; j < 3; j++)
		{
			bytes[1 + 2 * j] = (byte)(packed[j] & 0xFF);
			bytes[2 + 2 * j] = (byte)((packed[j] >> 8) & 0xFF);
		}
		return bytes;
	}

	public static Quaternion ConstructQuaternion(byte axis)
	{
		var q = new float[4];
		q[axis >= 4 && axis < 8 ? axis - 4 : 3] = 1f;
		return new Quaternion(q[0], q[1], q[2], q[3]);
	}

	public static Quaternion ConstructQuaternion(byte largest, byte[] bytes)
	{
		var q = new float[4];
		float sum = 0f;
		for (int i = 0, j = 0; i < 4; i++)
		{
			if (i == largest) continue;
			short packed = (short)(bytes[2 * j] | (bytes[2 * j + 1] << 8));
			q[i] = packed / ComponentScale * ComponentRange;
			sum += q[i] * q[i];
			j++;
		}
		q[largest] = Mathf.Sqrt(Math.Max(0f, 1f - sum));
		return new Quaternion(q[0], q[1], q[2], q[3]);
	}

	private static float[] Normalized(Quaternion rotation)
	{
		float length = Mathf.Sqrt(Quaternion.Dot(rotation, rotation));
		if (length < 1e-6f) return new[] { 0f, 0f, 0f, 1f };
		return new[] { rotation.x / length, rotation.y / length, rotation.z / length, rotation.w / length };
	}

	private static byte PackUnit(float value)
	{
		return (byte)(Mathf.RoundToInt(Mathf.Clamp(value, -1f, 1f) * DirectionScale) + DirectionScale);
	}

	private static float UnpackUnit(byte value)
	{
		return (value - DirectionScale) / DirectionScale;
	}
}
