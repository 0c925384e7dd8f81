// Stand-in for the engine's textures (Texture, Texture2D, RenderTexture and their formats) and
// Sprite: sizes and settings held; a Texture2D keeps its pixels and encodes them as PNG. Nothing
// renders, so a render texture holds no image and reading one gives blank pixels.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGBAFloat = 20,
    }

    public enum RenderTextureFormat
    {
        ARGBFloat = 11,
    }

    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1,
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }

        public TextureWrapMode wrapMode { get; set; }
    }

    public class Texture2D : Texture
    {
        private Color[] m_Pixels;

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            base.width = width;
            base.height = height;
            m_Format = textureFormat;
        }

        private readonly TextureFormat m_Format;

        private Color[] Pixels => m_Pixels ?? (m_Pixels = new Color[width * height]);

        private Color GetPixel(int x, int y) => Pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];

        private void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height) Pixels[y * width + x] = color;
        }

        /// <summary>Copies a region of the active render texture to (destX, destY). Nothing renders
        /// here, so the region becomes blank.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, Color.clear);
            }
        }

        /// <summary>Sends the pixels to the graphics card: nothing to do here.</summary>
        public void Apply()
        {
        }

        /// <summary>The pixels as an 8-bit RGBA PNG image (rows from the top, as a PNG stores them).</summary>
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    Color c = GetPixel(x, y);
                    raw.WriteByte(ToByte(c.r));
                    raw.WriteByte(ToByte(c.g));
                    raw.WriteByte(ToByte(c.b));
                    raw.WriteByte(ToByte(c.a));
                }
            }
            var packed = new MemoryStream();
            using (var z = new ZLibStream(packed, CompressionLevel.Fastest, true)) raw.WriteTo(z);

            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new byte[13];
            WriteBigEndian(header, 0, (uint)width);
            WriteBigEndian(header, 4, (uint)height);
            header[8] = 8;
            header[9] = 6;
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", packed.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static byte ToByte(float v) => (byte)Mathf.RoundToInt(Mathf.Clamp01(v) * 255f);

        private static void WriteBigEndian(byte[] buffer, int offset, uint value)
        {
            for (int i = 0; i < 4; i++) buffer[offset + i] = (byte)(value >> (24 - 8 * i));
        }

        private static void WriteChunk(Stream png, string type, byte[] data)
        {
            var word = new byte[4];
            WriteBigEndian(word, 0, (uint)data.Length);
            png.Write(word);
            byte[] body = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
            Array.Copy(data, 0, body, 4, data.Length);
            png.Write(body);
            WriteBigEndian(word, 0, Crc32(body));
            png.Write(word);
        }

        private static uint Crc32(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return ~crc;
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            base.width = width;
            base.height = height;
            m_Depth = depth;
        }

        private readonly int m_Depth;
        private bool m_Created;

        /// <summary>The render target that ReadPixels reads from.</summary>
        public static RenderTexture active { get; set; }

        public RenderTextureFormat format { get; set; }
        public bool enableRandomWrite { get; set; }

        public bool Create() => m_Created = true;

        public void Release() => m_Created = false;
    }

    public sealed class Sprite : Object
    {
    }
}
