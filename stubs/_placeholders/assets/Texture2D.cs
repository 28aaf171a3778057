// Placeholder for Unity's Texture2D (the render helper writes the real one): only what the asset
// loaders call; deleted at merge.
namespace UnityEngine
{
	public class Texture2D : Object
	{
		public Texture2D(int width, int height)
		{
		}

		public bool LoadImage(byte[] data)
		{
			return true;
		}
	}
}
