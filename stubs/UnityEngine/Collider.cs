// Stand-in for Unity's colliders (Unity's engine, not served by any registry): box, sphere, capsule,
// mesh and character-controller shapes in world space, for rays and for the overlap tests of triggers.
using System;

namespace UnityEngine
{
	public abstract class Collider : Component
	{
		protected Collider()
		{
			Physics.Watch();
		}

		public bool enabled { get; set; } = true;

		// Unity's own member; src never sets it, a test or a scene does.
		public bool isTrigger { get; set; }

		// In the physics world: enabled, not destroyed, on an active object.
		internal bool live
		{
			get { return enabled && !destroyed && gameObject.activeInHierarchy; }
		}

		// The Rigidbody on this object or the nearest parent.
		internal Rigidbody attachedRigidbody
		{
			get
			{
				for (var t = transform; t != null; t = t.parent)
				{
					var body = t.gameObject.GetComponent<Rigidbody>();
					if (body != null)
					{
						return body;
					}
				}
				return null;
			}
		}

		// The world-space box around the shape.
		internal abstract Bounds bounds { get; }

		// Where the ray first enters the shape within maxDistance. A ray that starts inside the shape
		// does not hit it, as in Unity.
		internal abstract bool Cast(Ray ray, float maxDistance, out RaycastHit hit);

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default(RaycastHit);
			return live && Cast(ray, maxDistance, out hitInfo);
		}

		internal RaycastHit Hit(Ray ray, float distance, Vector3 normal)
		{
			return new RaycastHit { m_Collider = this, m_Point = ray.GetPoint(distance), m_Normal = normal, m_Distance = distance, m_FaceID = -1 };
		}

		// The world box around a box given in this object's local space.
		internal Bounds WorldBox(Bounds local)
		{
			Vector3 lo = local.min;
			Vector3 hi = local.max;
			var box = new Bounds(transform.TransformPoint(lo), Vector3.zero);
			for (int i = 1; i < 8; i++)
			{
				box.Encapsulate(transform.TransformPoint(new Vector3((i & 1) == 0 ? lo.x : hi.x, (i & 2) == 0 ? lo.y : hi.y, (i & 4) == 0 ? lo.z : hi.z)));
			}
			return box;
		}

		// A capsule's segment ends and radius in world space: the radius scales with the larger of the
		// two scales across the axis, the height with the scale along it, as in Unity.
		internal void Capsule(Vector3 center, float radius, float height, int direction, out Vector3 a, out Vector3 b, out float r)
		{
			var s = transform.lossyScale;
			float[] scale = { Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z) };
			r = radius * Math.Max(scale[(direction + 1) % 3], scale[(direction + 2) % 3]);
			float half = Math.Max(0f, height * scale[direction] * 0.5f - r);
			var axis = transform.TransformDirection(new Vector3(direction == 0 ? 1f : 0f, direction == 1 ? 1f : 0f, direction == 2 ? 1f : 0f));
			var c = transform.TransformPoint(center);
			a = c - axis * half;
			b = c + axis * half;
		}

		internal static Bounds CapsuleBounds(Vector3 a, Vector3 b, float r)
		{
			var box = new Bounds();
			var round = new Vector3(r, r, r);
			box.SetMinMax(Vector3.Min(a, b) - round, Vector3.Max(a, b) + round);
			return box;
		}

		// The ray against the points within r of the segment ab (a sphere when a == b): the first
		// entry into either end's sphere or into the cylinder between them.
		internal bool CapsuleCast(Vector3 a, Vector3 b, float r, Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = default(RaycastHit);
			if ((ray.origin - Closest(a, b, ray.origin)).sqrMagnitude < r * r)
			{
				return false;
			}
			float best = float.PositiveInfinity;
			SphereEntry(ray, a, r, ref best);
			SphereEntry(ray, b, r, ref best);
			var ab = b - a;
			float length = ab.magnitude;
			if (length > 0f)
			{
				var u = ab * (1f / length);
				var op = ray.origin - a;
				op = op - u * Vector3.Dot(op, u);
				var dp = ray.direction - u * Vector3.Dot(ray.direction, u);
				float qa = Vector3.Dot(dp, dp);
				float qb = Vector3.Dot(op, dp);
				float disc = qb * qb - qa * (Vector3.Dot(op, op) - r * r);
				if (qa > 1e-12f && disc >= 0f)
				{
					float t = (-qb - (float)Math.Sqrt(disc)) / qa;
					float along = Vector3.Dot(ray.GetPoint(t) - a, u);
					if (t >= 0f && along >= 0f && along <= length && t < best)
					{
						best = t;
					}
				}
			}
			if (float.IsPositiveInfinity(best) || best > maxDistance)
			{
				return false;
			}
			var p = ray.GetPoint(best);
			hit = Hit(ray, best, (p - Closest(a, b, p)).normalized);
			return true;
		}

		static void SphereEntry(Ray ray, Vector3 c, float r, ref float best)
		{
			var oc = ray.origin - c;
			float b = Vector3.Dot(oc, ray.direction);
			float disc = b * b - (Vector3.Dot(oc, oc) - r * r);
			if (disc >= 0f)
			{
				float t = -b - (float)Math.Sqrt(disc);
				if (t >= 0f && t < best)
				{
					best = t;
				}
			}
		}

		static Vector3 Closest(Vector3 a, Vector3 b, Vector3 p)
		{
			var ab = b - a;
			float length2 = Vector3.Dot(ab, ab);
			return length2 == 0f ? a : a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / length2);
		}
	}

	// center and size are Unity's members, set by a test or a scene (src sets none of them).
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		internal override Bounds bounds
		{
			get { return WorldBox(new Bounds(center, size)); }
		}

		// In local space, where the box is axis-aligned; the normal is that of the face hit.
		internal override bool Cast(Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = default(RaycastHit);
			var origin = transform.InverseTransformPoint(ray.origin);
			var local = new Ray(origin, transform.InverseTransformPoint(ray.origin + ray.direction) - origin);
			if (!new Bounds(center, size).IntersectRay(local, out float entry) || entry < 0f)
			{
				return false;
			}
			var lp = local.GetPoint(entry);
			float distance = Vector3.Distance(ray.origin, transform.TransformPoint(lp));
			if (distance > maxDistance)
			{
				return false;
			}
			var rel = lp - center;
			var ext = size * 0.5f;
			float[] side = { Math.Abs(rel.x / ext.x), Math.Abs(rel.y / ext.y), Math.Abs(rel.z / ext.z) };
			int axis = side[0] >= side[1] && side[0] >= side[2] ? 0 : side[1] >= side[2] ? 1 : 2;
			var n = new Vector3(axis == 0 ? Math.Sign(rel.x) : 0f, axis == 1 ? Math.Sign(rel.y) : 0f, axis == 2 ? Math.Sign(rel.z) : 0f);
			hit = Hit(ray, distance, transform.TransformVector(n).normalized);
			return true;
		}
	}

	// center and radius are Unity's members, set by a test or a scene (src sets none of them).
	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;

		internal override Bounds bounds
		{
			get
			{
				World(out var c, out float r);
				return CapsuleBounds(c, c, r);
			}
		}

		internal override bool Cast(Ray ray, float maxDistance, out RaycastHit hit)
		{
			World(out var c, out float r);
			return CapsuleCast(c, c, r, ray, maxDistance, out hit);
		}

		// The radius scales with the largest scale, as in Unity.
		void World(out Vector3 c, out float r)
		{
			var s = transform.lossyScale;
			r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			c = transform.TransformPoint(center);
		}
	}

	// center, radius, height and direction (0 x, 1 y, 2 z) are Unity's members, set by a test or a
	// scene (src sets only enabled).
	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public int direction { get; set; } = 1;

		internal override Bounds bounds
		{
			get
			{
				Capsule(center, radius, height, direction, out var a, out var b, out float r);
				return CapsuleBounds(a, b, r);
			}
		}

		internal override bool Cast(Ray ray, float maxDistance, out RaycastHit hit)
		{
			Capsule(center, radius, height, direction, out var a, out var b, out float r);
			return CapsuleCast(a, b, r, ray, maxDistance, out hit);
		}
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }

		internal override Bounds bounds
		{
			get { return WorldBox(sharedMesh == null ? new Bounds() : sharedMesh.bounds); }
		}

		// Against the mesh's triangles in world space, one-sided as Unity's rays are: a triangle is hit
		// from the side its clockwise winding faces.
		internal override bool Cast(Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = default(RaycastHit);
			if (sharedMesh == null)
			{
				return false;
			}
			var world = Array.ConvertAll(sharedMesh.verts, transform.TransformPoint);
			var tris = sharedMesh.tris;
			var d = ray.direction;
			bool found = false;
			for (int i = 0; i + 2 < tris.Length; i += 3)
			{
				var p0 = world[tris[i]];
				var e1 = world[tris[i + 1]] - p0;
				var e2 = world[tris[i + 2]] - p0;
				var n = Vector3.Cross(e1, e2);
				if (Vector3.Dot(n, d) >= 0f)
				{
					continue;
				}
				// Möller-Trumbore: det > 0 for a face turned to the ray.
				var pv = Vector3.Cross(d, e2);
				float det = Vector3.Dot(e1, pv);
				var tv = ray.origin - p0;
				float u = Vector3.Dot(tv, pv) / det;
				var qv = Vector3.Cross(tv, e1);
				float v = Vector3.Dot(d, qv) / det;
				float t = Vector3.Dot(e2, qv) / det;
				if (u < 0f || v < 0f || u + v > 1f || t < 0f || t > maxDistance || (found && t >= hit.m_Distance))
				{
					continue;
				}
				found = true;
				hit = new RaycastHit { m_Collider = this, m_Point = ray.GetPoint(t), m_Normal = n.normalized, m_Distance = t, m_FaceID = i / 3, m_UV = new Vector2(u, v) };
			}
			return found;
		}

		// The mesh's uv at a point of a triangle given by its barycentric (u, v); zero without uv.
		internal Vector2 TextureCoord(int triangle, Vector2 bary)
		{
			if (sharedMesh == null || sharedMesh.uvs.Length == 0 || triangle < 0)
			{
				return Vector2.zero;
			}
			var uv = sharedMesh.uvs;
			var tris = sharedMesh.tris;
			int i = triangle * 3;
			return uv[tris[i]] * (1f - bary.x - bary.y) + uv[tris[i + 1]] * bary.x + uv[tris[i + 2]] * bary.y;
		}
	}

	// A capsule along y with Unity's default size (src sets only stepOffset, and nothing sizes it).
	public class CharacterController : Collider
	{
		internal Vector3 center = Vector3.zero;
		internal float radius = 0.5f;
		internal float height = 2f;

		// Kept; no steps are climbed, since nothing collides.
		public float stepOffset { get; set; } = 0.3f;

		// The speed the last move gave.
		public Vector3 velocity { get; private set; }

		internal override Bounds bounds
		{
			get
			{
				Capsule(center, radius, height, 1, out var a, out var b, out float r);
				return CapsuleBounds(a, b, r);
			}
		}

		internal override bool Cast(Ray ray, float maxDistance, out RaycastHit hit)
		{
			Capsule(center, radius, height, 1, out var a, out var b, out float r);
			return CapsuleCast(a, b, r, ray, maxDistance, out hit);
		}

		// Unity's SimpleMove for the pathfinder's stand-in: moves across at speed (units a second; y is
		// ignored, as in Unity). No ground is modelled, so Unity's gravity is left out.
		internal void SimpleMove(Vector3 speed)
		{
			velocity = new Vector3(speed.x, 0f, speed.z);
			transform.position += velocity * Time.deltaTime;
		}
	}
}
