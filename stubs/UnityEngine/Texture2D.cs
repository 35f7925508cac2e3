// Stand-in for UnityEngine.Texture2D (Unity engine, not available here): a texture's size and pixels held in memory; LoadImage reads the
// size from a PNG/JPEG header and keeps the file's bytes (no image decoding here).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Texture held as an in-memory pixel array. GetPixel clamps coordinates, SetPixel drops
	/// out-of-range writes, and LoadImage reads only PNG or JPEG dimensions.
	/// </summary>
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, PVRTC_RGB2 = 30, PVRTC_RGBA2 = 31, PVRTC_RGB4 = 32, PVRTC_RGBA4 = 33, ETC_RGB4 = 34, ATC_RGB4 = 35, ATC_RGBA8 = 36 }

	public sealed class Texture2D : Texture
	{
		Color[] m_Pixels;
		byte[] m_Encoded;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			m_Width = width; m_Height = height;
			this.format = format;
			mipmapCount = mipmap ? 1 + (int)Math.Floor(Math.Log(Math.Max(1, Math.Max(width, height)), 2)) : 1;
			m_Pixels = new Color[Math.Max(0, width * height)];
		}

		public TextureFormat format { get; private set; }
		public int mipmapCount { get; private set; }

		int Index(int x, int y)
		{
			x = Mathf.Clamp(x, 0, m_Width - 1); y = Mathf.Clamp(y, 0, m_Height - 1);
			return y * m_Width + x;
		}
		public Color GetPixel(int x, int y) { return m_Pixels.Length == 0 ? Color.clear : m_Pixels[Index(x, y)]; }
		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < m_Width && y < m_Height) m_Pixels[y * m_Width + x] = color; }
		public Color[] GetPixels() { return (Color[])m_Pixels.Clone(); }
		public void SetPixels(Color[] colors) { if (colors.Length == m_Pixels.Length) m_Pixels = (Color[])colors.Clone(); }
		/// <summary>
		/// These Apply overloads do nothing here, whereas Unity uploads the pixels to the GPU.
		/// </summary>
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

		public bool Resize(int width, int height)
		{
			m_Width = width; m_Height = height;
			m_Pixels = new Color[Math.Max(0, width * height)];
			return true;
		}

		/// <summary>
		/// Unity decodes the image into pixels; here the pixels come back cleared at the size read
		/// from the header.
		/// </summary>
		public bool LoadImage(byte[] data)
		{
			int w, h;
			if (data == null || !ReadSize(data, out w, out h)) return false;
			m_Encoded = (byte[])data.Clone();
			Resize(w, h);
			return true;
		}

		static bool ReadSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
			{
				w = d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19];
				h = d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23];
				return true;
			}
			if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < d.Length)
				{
					if (d[i] != 0xFF) { i++; continue; }
					byte marker = d[i + 1];
					int len = d[i + 2] << 8 | d[i + 3];
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
					{
						h = d[i + 5] << 8 | d[i + 6];
						w = d[i + 7] << 8 | d[i + 8];
						return true;
					}
					i += 2 + len;
				}
			}
			return false;
		}
	}
}
