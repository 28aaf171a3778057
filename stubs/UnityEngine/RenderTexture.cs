// Stand-in for UnityEngine.RenderTexture, RenderTextureFormat and Graphics (Unity's engine, not served by
// any registry): render targets with real pixels; Blit copies pixels, scaled, with no shader effects.
namespace UnityEngine
{
	public enum RenderTextureFormat
	{
		ARGB32 = 0,
		RGB565 = 4,
		ARGB1555 = 6
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.ARGB32)
		{
		}

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : base(width, height)
		{
			hasAlpha = format != RenderTextureFormat.RGB565;
		}

		// The target that GL, ReadPixels and the cameras use; null is the screen.
		public static RenderTexture active { get; set; }

		// The pixels exist from the start.
		public bool Create()
		{
			return true;
		}

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0)
		{
			return new RenderTexture(width, height, depthBuffer);
		}

		public static void ReleaseTemporary(RenderTexture temp)
		{
			DestroyImmediate(temp);
		}
	}

	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest)
		{
			Blit(source, dest, null);
		}

		// Nearest-pixel scaling to the destination's size; the material's shader is not run. The
		// destination becomes RenderTexture.active; the screen (null) keeps nothing.
		public static void Blit(Texture source, RenderTexture dest, Material mat)
		{
			RenderTexture.active = dest;
			if (dest == null)
			{
				return;
			}
			for (int y = 0; y < dest.height; y++)
			{
				int sy = (int)((y + 0.5f) * source.height / dest.height);
				for (int x = 0; x < dest.width; x++)
				{
					int sx = (int)((x + 0.5f) * source.width / dest.width);
					dest.pixels[y * dest.width + x] = source.Get(sx, sy);
				}
			}
		}
	}
}
