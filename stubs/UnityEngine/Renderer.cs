// Stand-in for UnityEngine.Renderer, MeshRenderer, SkinnedMeshRenderer and LineRenderer (Unity's engine,
// not served by any registry): materials shared and per-renderer as in Unity, and the world bounds.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] shared = new Material[0];

		public bool enabled { get; set; } = true;

		public Material sharedMaterial
		{
			get { return shared.Length > 0 ? shared[0] : null; }
			set
			{
				if (shared.Length == 0)
				{
					shared = new Material[1];
				}
				shared[0] = value;
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])shared.Clone(); }
			set { shared = (Material[])value.Clone(); }
		}

		// This renderer's own copy of its first material, made on first access.
		public Material material
		{
			get { return shared.Length > 0 ? Own(0) : null; }
			set { sharedMaterial = value; }
		}

		public Material[] materials
		{
			get
			{
				for (int i = 0; i < shared.Length; i++)
				{
					Own(i);
				}
				return sharedMaterials;
			}
			set { sharedMaterials = value; }
		}

		Material Own(int i)
		{
			var m = shared[i];
			if (m != null && m.owner != this)
			{
				m = shared[i] = new Material(m) { name = m.name + " (Instance)", owner = this };
			}
			return m;
		}

		// The mesh's box through the transform, as a world-space box; a point at the object's
		// position without a mesh.
		public Bounds bounds
		{
			get
			{
				var mesh = this is SkinnedMeshRenderer skinned ? skinned.sharedMesh : GetComponent<MeshFilter>()?.sharedMesh;
				var box = new Bounds(transform.position, Vector3.zero);
				if (mesh == null)
				{
					return box;
				}
				var local = mesh.bounds;
				for (int i = 0; i < 8; i++)
				{
					var corner = local.center + Vector3.Scale(local.extents, new Vector3((i & 1) == 0 ? -1f : 1f, (i & 2) == 0 ? -1f : 1f, (i & 4) == 0 ? -1f : 1f));
					var world = transform.TransformPoint(corner);
					if (i == 0)
					{
						box = new Bounds(world, Vector3.zero);
					}
					box.Encapsulate(world);
				}
				return box;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
		public Transform[] bones { get; set; } = new Transform[0];
	}

	public class LineRenderer : Renderer
	{
		// Host-side: the points of the line as set.
		public Vector3[] Positions { get; private set; } = new Vector3[0];

		[Obsolete("Use numPositions instead.")]
		public void SetVertexCount(int count)
		{
			var points = Positions;
			Array.Resize(ref points, count);
			Positions = points;
		}

		public void SetPosition(int index, Vector3 position)
		{
			Positions[index] = position;
		}
	}
}
