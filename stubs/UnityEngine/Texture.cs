// Stand-in for UnityEngine.Texture, Texture2D and their enums (Unity's engine, not served by any registry):
// real pixels, rows bottom-up as in Unity; PNG and JPG go through the StbImageSharp packages.
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
	public enum TextureFormat
	{
		RGB24 = 3,
		ARGB32 = 5,
		DXT1 = 10
	}

	public enum TextureWrapMode
	{
		Repeat = 0,
		Clamp = 1
	}

	public enum FilterMode
	{
		Point = 0,
		Bilinear = 1
	}

	public class Texture : Object
	{
		// Row 0 is the bottom row. A format without alpha reads back alpha 1.
		internal Color32[] pixels;
		internal bool hasAlpha = true;
		int w;
		int h;

		internal Texture(int width, int height)
		{
			name = "";
			Resize(width, height);
		}

		public int width
		{
			get { return w; }
		}

		public int height
		{
			get { return h; }
		}

		public TextureWrapMode wrapMode { get; set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;

		internal void Resize(int width, int height)
		{
			w = width;
			h = height;
			pixels = new Color32[width * height];
		}

		internal Color32 Get(int x, int y)
		{
			var c = pixels[y * w + x];
			if (!hasAlpha)
			{
				c.a = 255;
			}
			return c;
		}
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : base(width, height)
		{
			hasAlpha = format == TextureFormat.ARGB32;
		}

		// Outside the texture, the coordinates wrap or clamp as wrapMode says.
		public Color GetPixel(int x, int y)
		{
			return Get(Wrap(x, width), Wrap(y, height));
		}

		int Wrap(int i, int size)
		{
			return wrapMode == TextureWrapMode.Clamp ? Math.Max(0, Math.Min(i, size - 1)) : ((i % size) + size) % size;
		}

		public Color32[] GetPixels32()
		{
			var result = new Color32[pixels.Length];
			for (int i = 0; i < result.Length; i++)
			{
				result[i] = Get(i % width, i / width);
			}
			return result;
		}

		public void SetPixels32(Color32[] colors)
		{
			Array.Copy(colors, pixels, pixels.Length);
		}

		// The pixels are used as they are set: there is no GPU copy to update.
		public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false)
		{
		}

		// Copies a block of RenderTexture.active into this texture at (destX, destY); both measured
		// from the bottom left. The screen (active null) is not kept, so reading it changes nothing.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			var from = RenderTexture.active;
			if (from == null)
			{
				return;
			}
			int x0 = (int)source.x;
			int y0 = (int)source.y;
			for (int y = 0; y < (int)source.height; y++)
			{
				for (int x = 0; x < (int)source.width; x++)
				{
					int sx = x0 + x, sy = y0 + y, dx = destX + x, dy = destY + y;
					if (sx >= 0 && sy >= 0 && sx < from.width && sy < from.height && dx >= 0 && dy >= 0 && dx < width && dy < height)
					{
						pixels[dy * width + dx] = from.Get(sx, sy);
					}
				}
			}
		}

		public byte[] EncodeToPNG()
		{
			int channels = hasAlpha ? 4 : 3;
			var data = new byte[width * height * channels];
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					var c = Get(x, y);
					int i = ((height - 1 - y) * width + x) * channels;
					data[i] = c.r;
					data[i + 1] = c.g;
					data[i + 2] = c.b;
					if (hasAlpha)
					{
						data[i + 3] = c.a;
					}
				}
			}
			using (var stream = new MemoryStream())
			{
				new ImageWriter().WritePng(data, width, height, hasAlpha ? StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha : StbImageWriteSharp.ColorComponents.RedGreenBlue, stream);
				return stream.ToArray();
			}
		}

		// Takes the size of the image; a PNG keeps its alpha, a JPG has none. False when the data is
		// not an image, and the texture is left as it was.
		public bool LoadImage(byte[] data)
		{
			ImageResult image;
			try
			{
				image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			}
			catch (Exception)
			{
				return false;
			}
			Resize(image.Width, image.Height);
			hasAlpha = data.Length > 4 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					int i = ((height - 1 - y) * width + x) * 4;
					pixels[y * width + x] = new Color32(image.Data[i], image.Data[i + 1], image.Data[i + 2], image.Data[i + 3]);
				}
			}
			return true;
		}
	}
}
