// Placeholder for engine types the render helper writes (Camera, Texture, Texture2D, RenderTexture,
// Graphics, Renderer): only the members the others' stand-ins use. Deleted at merge.
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public int cullingMask = -1;
		public RenderTexture targetTexture;

		public static Camera main
		{
			get { return allCameras.FirstOrDefault(c => c.CompareTag("MainCamera")); }
		}

		public static Camera[] allCameras
		{
			get { return FindObjectsOfType(typeof(Camera)).Cast<Camera>().Where(c => c.isActiveAndEnabled).ToArray(); }
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		internal Color32[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color32[width * height];
		}

		public Color32[] GetPixels32()
		{
			return (Color32[])pixels.Clone();
		}

		public void SetPixels32(Color32[] colors)
		{
			pixels = (Color32[])colors.Clone();
		}

		public byte[] EncodeToPNG()
		{
			return new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' };
		}
	}

	public class RenderTexture : Texture
	{
		internal Color32[] pixels;

		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
			pixels = new Color32[width * height];
		}
	}

	public static class Graphics
	{
		// Scaled copy, nearest pixel.
		public static void Blit(Texture source, RenderTexture dest)
		{
			var src = source is Texture2D t ? t.pixels : ((RenderTexture)source).pixels;
			for (int y = 0; y < dest.height; y++)
			{
				for (int x = 0; x < dest.width; x++)
				{
					dest.pixels[y * dest.width + x] = src[y * source.height / dest.height * source.width + x * source.width / dest.width];
				}
			}
		}
	}

	public class Renderer : Component
	{
	}
}
