// Placeholders (deleted at merge) for engine types other helpers are writing: Camera, Collider,
// RaycastHit, Physics and Material, with only the members the gesture and tween stand-ins use.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public static Camera main
		{
			get { return (Camera)Object.FindObjectOfType(typeof(Camera)); }
		}

		// Trivial: screen pixels map one to one onto world x and y in front of the camera.
		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(transform.position + new Vector3(position.x, position.y, 0f), Vector3.forward);
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public struct RaycastHit
	{
		internal Collider hitCollider;

		public Collider collider
		{
			get { return hitCollider; }
		}
	}

	public static class Physics
	{
		// Trivial: each collider is a ball of radius 0.5 around its position.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float best = maxDistance;
			foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
			{
				var to = c.transform.position - ray.origin;
				float along = Vector3.Dot(to, ray.direction);
				if (c.enabled && along >= 0f && along < best && (to - ray.direction * along).magnitude <= 0.5f)
				{
					best = along;
					hitInfo.hitCollider = c;
				}
			}
			return hitInfo.hitCollider != null;
		}
	}

	public class Material : Object
	{
		public Color color { get; set; }
	}
}
