/*
 * Enum settings for impostor baking. DeferredBuffers and OverrideMask give each member its own
 * bit, so members can be combined; for example, AlbedoAlpha | NormalDepth is 5. TextureScale
 * values are divisors: Full is 1 and Eighth is 8.
 */
using System;

namespace AmplifyImpostors
{
	public enum CutMode
	{
		Automatic = 0,
		Manual = 1
	}

	[Flags]
	public enum DeferredBuffers
	{
		AlbedoAlpha = 1 << 0,
		SpecularSmoothness = 1 << 1,
		NormalDepth = 1 << 2,
		EmissionOcclusion = 1 << 3
	}

	public enum FolderMode
	{
		RelativeToPrefab = 0,
		Global = 1
	}

	public enum ImageFormat
	{
		PNG = 0,
		TGA = 1,
		EXR = 2
	}

	public enum ImpostorType
	{
		Spherical = 0,
		Octahedron = 1,
		HemiOctahedron = 2
	}

	public enum LODReplacement
	{
		DoNothing = 0,
		ReplaceCulled = 1,
		ReplaceLast = 2,
		ReplaceAllExceptFirst = 3,
		ReplaceSpecific = 4,
		ReplaceAfterSpecific = 5,
		InsertAfter = 6
	}

	[Flags]
	public enum OverrideMask
	{
		OutputToggle = 1 << 0,
		NameSuffix = 1 << 1,
		RelativeScale = 1 << 2,
		ColorSpace = 1 << 3,
		QualityCompression = 1 << 4,
		FileFormat = 1 << 5
	}

	public enum PresetPipeline
	{
		Legacy = 0,
		Lightweight = 1,
		HighDefinition = 2
	}

	public enum RenderPipelineInUse
	{
		None = 0,
		LW = 1,
		HD = 2,
		URP = 3,
		Custom = 4
	}

	public enum RenderingMaps
	{
		Standard = 0,
		Custom = 1
	}

	public enum TextureChannels
	{
		RGBA = 0,
		RGB = 1
	}

	public enum TextureCompression
	{
		None = 0,
		Normal = 1,
		High = 2,
		Low = 3
	}

	public enum TextureScale
	{
		/// <summary>
		/// The value is the divisor itself, so Quarter is 4.
		/// </summary>
		Full = 1,
		Half = 2,
		Quarter = 4,
		Eighth = 8
	}
}
