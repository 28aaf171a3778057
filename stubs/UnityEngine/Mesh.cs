// Stand-in for UnityEngine.Mesh, BoneWeight and MeshFilter (Unity's engine, not served by any
// registry): the vertex channels kept and checked as Unity does, bounds from the vertices, per-filter copies.
using System;

namespace UnityEngine
{
	public struct BoneWeight
	{
		public int boneIndex0 { get; set; }
		public int boneIndex1 { get; set; }
		public int boneIndex2 { get; set; }
		public int boneIndex3 { get; set; }
	}

	// The arrays are copied in and out, as Unity does. The setters that src does not call (normals,
	// uv3, boneWeights) are Unity's own, for a test or a loader that builds a mesh.
	public class Mesh : Object
	{
		internal Vector3[] verts = new Vector3[0];
		internal int[] tris = new int[0];
		internal Vector2[] uvs = new Vector2[0];
		Vector3[] normalsField = new Vector3[0];
		Vector2[] uv2Field = new Vector2[0];
		Vector2[] uv3Field = new Vector2[0];
		Color32[] colorsField = new Color32[0];
		BoneWeight[] weightsField = new BoneWeight[0];
		Bounds boundsField;

		public Mesh()
		{
			name = "";
		}

		// A new count resizes the other channels; the bounds are recalculated only when the mesh had
		// no vertices before (Unity's rules).
		public Vector3[] vertices
		{
			get { return (Vector3[])verts.Clone(); }
			set
			{
				foreach (int index in tris)
				{
					if (index >= value.Length)
					{
						Debug.LogError("Mesh.vertices is too small. The supplied vertex array has less vertices than are referenced by the triangles array.");
						return;
					}
				}
				bool first = verts.Length == 0;
				verts = (Vector3[])value.Clone();
				Resize(ref normalsField);
				Resize(ref uvs);
				Resize(ref uv2Field);
				Resize(ref uv3Field);
				Resize(ref colorsField);
				Resize(ref weightsField);
				if (first)
				{
					RecalculateBounds();
				}
			}
		}

		public int vertexCount
		{
			get { return verts.Length; }
		}

		// Setting the triangles recalculates the bounds, as in Unity.
		public int[] triangles
		{
			get { return (int[])tris.Clone(); }
			set
			{
				if (value.Length % 3 != 0)
				{
					Debug.LogError("Failed setting triangles. The number of supplied triangle indices must be a multiple of 3.");
					return;
				}
				foreach (int index in value)
				{
					if (index < 0 || index >= verts.Length)
					{
						Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices. IndexCount: " + value.Length + ", VertexCount: " + verts.Length);
						return;
					}
				}
				tris = (int[])value.Clone();
				RecalculateBounds();
			}
		}

		public Vector3[] normals
		{
			get { return (Vector3[])normalsField.Clone(); }
			set { normalsField = Channel(value, normalsField, "normals"); }
		}

		public Vector2[] uv
		{
			get { return (Vector2[])uvs.Clone(); }
			set { uvs = Channel(value, uvs, "uv"); }
		}

		public Vector2[] uv2
		{
			get { return (Vector2[])uv2Field.Clone(); }
			set { uv2Field = Channel(value, uv2Field, "uv2"); }
		}

		public Vector2[] uv3
		{
			get { return (Vector2[])uv3Field.Clone(); }
			set { uv3Field = Channel(value, uv3Field, "uv3"); }
		}

		public Color32[] colors32
		{
			get { return (Color32[])colorsField.Clone(); }
			set { colorsField = Channel(value, colorsField, "colors32"); }
		}

		public BoneWeight[] boneWeights
		{
			get { return (BoneWeight[])weightsField.Clone(); }
			set { weightsField = Channel(value, weightsField, "boneWeights"); }
		}

		public Bounds bounds
		{
			get { return boundsField; }
		}

		void RecalculateBounds()
		{
			boundsField = new Bounds(verts.Length == 0 ? Vector3.zero : verts[0], Vector3.zero);
			foreach (var v in verts)
			{
				boundsField.Encapsulate(v);
			}
		}

		void Resize<T>(ref T[] channel)
		{
			if (channel.Length != 0)
			{
				Array.Resize(ref channel, verts.Length);
			}
		}

		// A channel is empty or has one entry a vertex; any other length is refused.
		T[] Channel<T>(T[] value, T[] old, string channel)
		{
			if (value.Length == 0 || value.Length == verts.Length)
			{
				return (T[])value.Clone();
			}
			Debug.LogError("Mesh." + channel + " is out of bounds. The supplied array needs to be the same size as the Mesh.vertices array.");
			return old;
		}
	}

	public class MeshFilter : Component
	{
		Mesh meshField;
		// Whether meshField is this filter's own mesh rather than a shared one.
		bool own;

		public Mesh sharedMesh
		{
			get { return meshField; }
			set
			{
				meshField = value;
				own = false;
			}
		}

		// The first read copies the shared mesh (or makes an empty one if there is none) and the filter
		// keeps the copy, as Unity does; an assigned mesh becomes the filter's own.
		public Mesh mesh
		{
			get
			{
				if (meshField == null)
				{
					meshField = new Mesh();
					own = true;
				}
				else if (!own)
				{
					var copy = (Mesh)meshField.CloneAsset();
					copy.name = meshField.name + " Instance";
					meshField = copy;
					own = true;
				}
				return meshField;
			}
			set
			{
				meshField = value;
				own = true;
			}
		}
	}
}
