// Stand-in for UnityEngine.GL (Unity's engine, not served by any registry): a plain renderer that keeps
// the quads it is asked to draw instead of drawing them; Clear fills RenderTexture.active.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GL
	{
		static GL()
		{
			Engine.Resetting += Quads.Clear;
		}

		public const int QUADS = 7;

		// Host-side: one quad drawn, its four vertices as given (after LoadOrtho, 0 to 1 across the
		// target), each with the colour and texture coordinates current when it was given.
		public class Quad
		{
			public Vector3[] vertices = new Vector3[4];
			public Color[] colors = new Color[4];
			public Vector2[] texCoords = new Vector2[4];
			public Material material;
			public RenderTexture target;
		}

		// Host-side: every quad drawn so far.
		public static readonly List<Quad> Quads = new List<Quad>();

		// The material of the last SetPass.
		internal static Material material;
		static UnityEngine.Color color = UnityEngine.Color.white;
		static Vector2 texCoord;
		static Quad quad;
		static int corner;

		// The matrices are not kept: the vertices are recorded as they are given.
		public static void PushMatrix()
		{
		}

		public static void PopMatrix()
		{
		}

		public static void LoadOrtho()
		{
		}

		public static void Begin(int mode)
		{
			corner = 0;
		}

		public static void End()
		{
		}

		public static void Color(Color c)
		{
			color = c;
		}

		public static void TexCoord2(float x, float y)
		{
			texCoord = new Vector2(x, y);
		}

		public static void Vertex3(float x, float y, float z)
		{
			if (corner == 0)
			{
				quad = new Quad { material = material, target = RenderTexture.active };
				Quads.Add(quad);
			}
			quad.vertices[corner] = new Vector3(x, y, z);
			quad.colors[corner] = color;
			quad.texCoords[corner] = texCoord;
			corner = (corner + 1) % 4;
		}

		// Fills the whole of RenderTexture.active; the screen (null) keeps nothing, nor is depth kept.
		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor)
		{
			var target = RenderTexture.active;
			if (clearColor && target != null)
			{
				Color32 c = backgroundColor;
				for (int i = 0; i < target.pixels.Length; i++)
				{
					target.pixels[i] = c;
				}
			}
		}
	}
}
