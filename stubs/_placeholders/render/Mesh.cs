// Placeholder for UnityEngine.Mesh and MeshFilter (written by the physics area): only what Renderer.bounds needs.
namespace UnityEngine
{
	public class Mesh : Object
	{
		public Bounds bounds { get; set; }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
	}
}
