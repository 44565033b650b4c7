// Stand-in for the Unity engine's Texture, Texture2D and RenderTexture: sizes, settings and pixels held in memory; PNG bytes are kept on load and written on encode.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, RGB565 = 4, ARGB4444 = 5, Default = 7 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public TextureWrapMode wrapMode { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public class Texture2D : Texture
    {
        private Color32[] m_Pixels;
        private byte[] m_Encoded;

        private Texture2D() : this(2, 2) { }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { Resize(width, height, textureFormat, mipChain); }

        public TextureFormat format { get; private set; }

        public bool Resize(int width, int height, TextureFormat format, bool hasMipMap)
        {
            this.width = width; this.height = height; this.format = format;
            m_Pixels = new Color32[Math.Max(0, width * height)];
            m_Encoded = null;
            return true;
        }

        public Color GetPixel(int x, int y)
        {
            if (m_Pixels.Length == 0) return new Color(0f, 0f, 0f, 0f);
            // Out-of-range coordinates are always clamped to the edge here, whereas Unity follows
            // the texture's wrapMode, so a Repeat texture would wrap in Unity; GetPixelBilinear
            // inherits this through its GetPixel calls.
            x = Mathf.Clamp(x, 0, width - 1); y = Mathf.Clamp(y, 0, height - 1);
            return m_Pixels[y * width + x];
        }

        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) m_Pixels[y * width + x] = color; }

        public Color GetPixelBilinear(float u, float v)
        {
            float x = u * width - 0.5f, y = v * height - 0.5f;
            int x0 = Mathf.FloorToInt(x), y0 = Mathf.FloorToInt(y);
            float fx = x - x0, fy = y - y0;
            Color bottom = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), fx);
            Color top = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), fx);
            return Color.Lerp(bottom, top, fy);
        }

        public Color32[] GetPixels32() { return (Color32[])m_Pixels.Clone(); }
        public void SetPixels32(Color32[] colors) { Array.Copy(colors, m_Pixels, Math.Min(colors.Length, m_Pixels.Length)); m_Encoded = null; }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }

        /// <summary>
        /// Unity copies pixels from the active render target; this stub writes transparent black
        /// into the destination rectangle instead, and SetPixel drops any part that falls outside
        /// the texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, new Color(0f, 0f, 0f, 0f));
        }

        // Reads the size from a PNG header; the pixels stay blank and the bytes are kept for EncodeToPNG.
        public bool LoadImage(byte[] data)
        {
            // Only data beginning with the PNG signature's first two bytes is accepted, whereas
            // Unity also reads JPG; on failure the texture becomes 8 by 8 and blank.
            if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != (byte)'P') { Resize(8, 8, format, false); return false; }
            Resize(ReadInt(data, 16), ReadInt(data, 20), format, false);
            m_Encoded = (byte[])data.Clone();
            return true;
        }

        public byte[] EncodeToPNG()
        {
            // SetPixel leaves the kept bytes in place, so after LoadImage the loaded PNG comes
            // back unchanged even if pixels were edited; only SetPixels32, Resize or a later
            // LoadImage replace it, whereas Unity encodes the current pixels.
            if (m_Encoded != null) return (byte[])m_Encoded.Clone();
            MemoryStream raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++) { Color32 c = m_Pixels[y * width + x]; raw.Write(new[] { c.r, c.g, c.b, c.a }, 0, 4); }
            }
            MemoryStream z = new MemoryStream();
            using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            byte[] ihdr = new byte[13];
            WriteInt(ihdr, 0, width); WriteInt(ihdr, 4, height); ihdr[8] = 8; ihdr[9] = 6;
            WriteChunk(png, "IHDR", ihdr);
            WriteChunk(png, "IDAT", z.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static int ReadInt(byte[] b, int i) { return (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3]; }
        private static void WriteInt(byte[] b, int i, int v) { b[i] = (byte)(v >> 24); b[i + 1] = (byte)(v >> 16); b[i + 2] = (byte)(v >> 8); b[i + 3] = (byte)v; }

        private static void WriteChunk(Stream s, string type, byte[] data)
        {
            byte[] head = new byte[8];
            WriteInt(head, 0, data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            uint crc = 0xFFFFFFFF;
            foreach (byte b in Concat(head, 4, data))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            byte[] tail = new byte[4];
            WriteInt(tail, 0, (int)~crc);
            s.Write(head, 0, 8); s.Write(data, 0, data.Length); s.Write(tail, 0, 4);
        }

        private static System.Collections.Generic.IEnumerable<byte> Concat(byte[] head, int from, byte[] data)
        {
            for (int i = from; i < head.Length; i++) yield return head[i];
            foreach (byte b in data) yield return b;
        }
    }

    public struct RenderTextureDescriptor
    {
        public RenderTextureDescriptor(int width, int height) : this()
        {
            this.width = width; this.height = height; colorFormat = RenderTextureFormat.Default; autoGenerateMips = true;
        }
        public int width { get; set; }
        public int height { get; set; }
        public RenderTextureFormat colorFormat { get; set; }
        public int depthBufferBits { get; set; }
        public bool useMipMap { get; set; }
        public bool autoGenerateMips { get; set; }
        public bool sRGB { get; set; }
    }

    public class RenderTexture : Texture
    {
        private bool m_Created;

        public RenderTexture(RenderTextureDescriptor desc) { width = desc.width; height = desc.height; depth = desc.depthBufferBits; format = desc.colorFormat; }
        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { this.width = width; this.height = height; this.depth = depth; this.format = format; }

        public static RenderTexture active { get; set; }
        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }

        /// <summary>
        /// No GPU memory is allocated here; Create and Release only toggle the flag that IsCreated
        /// reports.
        /// </summary>
        public bool Create() { m_Created = true; return true; }
        public bool IsCreated() { return m_Created; }
        public void Release() { m_Created = false; }
    }
}
