// Stand-in for Unity's Texture, Texture2D, RenderTexture and TextureFormat: a size and pixels held in memory. Nothing is
// drawn, so a texture's pixels stand for drawn content: opaque white until set; the screen reads as opaque black.
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Texture : Object
	{
		internal int m_Width, m_Height;
		Color[] m_Pixels;    // null: every pixel is opaque white

		public int width { get { return m_Width; } }
		public int height { get { return m_Height; } }

		internal Color Pixel(int x, int y)
		{
			if (m_Width <= 0 || m_Height <= 0) return Color.white;
			x = Mathf.Clamp(x, 0, m_Width - 1); y = Mathf.Clamp(y, 0, m_Height - 1);
			return m_Pixels == null ? Color.white : m_Pixels[y * m_Width + x];
		}
		internal void SetPixelAt(int x, int y, Color c)
		{
			if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
			if (m_Pixels == null) { m_Pixels = new Color[m_Width * m_Height]; for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = Color.white; }
			m_Pixels[y * m_Width + x] = c;
		}
		internal void Resize(int w, int h) { m_Width = w; m_Height = h; m_Pixels = null; }
	}

	public class Texture2D : Texture
	{
		public TextureFormat format;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			Resize(width, height);
			this.format = format;
		}

		public Color GetPixel(int x, int y) { return Pixel(x, y); }
		public void SetPixel(int x, int y, Color color) { SetPixelAt(x, y, color); }
		/// Uploads to the graphics card in Unity: nothing to do here.
		public void Apply() { }

		/// Copies a rectangle of RenderTexture.active (of the screen when none: opaque black) to (destX, destY).
		public void ReadPixels(Rect source, int destX, int destY)
		{
			var from = RenderTexture.active;
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					SetPixelAt(destX + x, destY + y, from != null ? from.Pixel((int)source.x + x, (int)source.y + y) : Color.black);
		}

		/// The image as PNG: 8-bit RGB for RGB24, RGBA otherwise.
		public byte[] EncodeToPNG()
		{
			bool alpha = format != TextureFormat.RGB24;
			int bpp = alpha ? 4 : 3;
			var raw = new byte[(m_Width * bpp + 1) * m_Height];
			int k = 0;
			for (int y = m_Height - 1; y >= 0; y--)   // PNG rows run top down, Unity's bottom up
			{
				raw[k++] = 0;
				for (int x = 0; x < m_Width; x++)
				{
					Color32 c = Pixel(x, y);
					raw[k++] = c.r; raw[k++] = c.g; raw[k++] = c.b;
					if (alpha) raw[k++] = c.a;
				}
			}
			var packed = new MemoryStream();
			using (var z = new ZLibStream(packed, CompressionLevel.Optimal, true)) z.Write(raw, 0, raw.Length);
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var ihdr = new byte[13];
			BigEndian(ihdr, 0, m_Width); BigEndian(ihdr, 4, m_Height);
			ihdr[8] = 8; ihdr[9] = (byte)(alpha ? 6 : 2);
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", packed.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		/// Takes the size of a PNG (its pixels are not decoded: they read as opaque white); false for other data.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || data[0] != 137 || data[1] != 80 || data[2] != 78 || data[3] != 71) return false;
			Resize(ReadBigEndian(data, 16), ReadBigEndian(data, 20));
			return true;
		}

		static void BigEndian(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
		static int ReadBigEndian(byte[] b, int at) { return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3]; }

		static void Chunk(Stream s, string type, byte[] data)
		{
			var head = new byte[8];
			BigEndian(head, 0, data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			uint crc = Crc(0xFFFFFFFFu, head, 4, 4);
			crc = Crc(crc, data, 0, data.Length) ^ 0xFFFFFFFFu;
			var tail = new byte[4];
			BigEndian(tail, 0, (int)crc);
			s.Write(tail, 0, 4);
		}
		static uint[] sCrcTable;
		static uint Crc(uint crc, byte[] b, int at, int n)
		{
			if (sCrcTable == null)
			{
				var t = new uint[256];
				for (uint i = 0; i < 256; i++) { uint c = i; for (int j = 0; j < 8; j++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1; t[i] = c; }
				sCrcTable = t;
			}
			for (int i = at; i < at + n; i++) crc = sCrcTable[(crc ^ b[i]) & 0xFF] ^ (crc >> 8);
			return crc;
		}
	}

	public class RenderTexture : Texture
	{
		/// What Texture2D.ReadPixels reads from (the screen when null).
		public static RenderTexture active;

		public RenderTexture(int width, int height, int depth) { Resize(width, height); }
	}

	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
}
