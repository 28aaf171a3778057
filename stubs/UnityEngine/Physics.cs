// Stand-in for UnityEngine.Physics, RaycastHit and Collision (Unity's engine, not served by any
// registry): rays against the colliders, and each frame the bodies' motion and the trigger and
// collision messages. There is no collision solver: bodies pass through each other.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit
	{
		internal Collider m_Collider;
		internal Vector3 m_Point;
		internal Vector3 m_Normal;
		internal float m_Distance;
		internal int m_FaceID;
		// The barycentric (u, v) of the point in the triangle hit, as Unity keeps it.
		internal Vector2 m_UV;

		public Collider collider
		{
			get { return m_Collider; }
		}

		public Vector3 point
		{
			get { return m_Point; }
		}

		internal Vector3 normal
		{
			get { return m_Normal; }
		}

		internal float distance
		{
			get { return m_Distance; }
		}

		// The triangle of a MeshCollider; -1 for the other shapes.
		public int triangleIndex
		{
			get { return m_FaceID; }
		}

		public Vector3 barycentricCoordinate
		{
			get { return new Vector3(1f - (m_UV.x + m_UV.y), m_UV.x, m_UV.y); }
		}

		// From the uv of the MeshCollider's mesh; zero for the other shapes, as in Unity.
		public Vector2 textureCoord
		{
			get { return m_Collider is MeshCollider mesh ? mesh.TextureCoord(m_FaceID, m_UV) : Vector2.zero; }
		}
	}

	// The argument of OnCollisionEnter; src reads none of its members.
	public class Collision
	{
		internal Collider other;
	}

	public static class Physics
	{
		// Unity's Physics.DefaultRaycastLayers: every layer but Ignore Raycast (2).
		internal const int DefaultRaycastLayers = ~(1 << 2);
		internal static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		// The pairs that touched in the last step, by their colliders' ids.
		static Dictionary<(int, int), Contact> contacts = new Dictionary<(int, int), Contact>();

		struct Contact
		{
			public Collider a;
			public Collider b;
			public bool trigger;
		}

		static Physics()
		{
			Engine.PhysicsStep += Step;
		}

		// Called when a collider or a rigidbody is made, so that the frame loop runs the physics.
		internal static void Watch()
		{
		}

		// The nearest hit among the colliders in the world on the masked layers; triggers are hit,
		// as with Unity's default settings.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = default(RaycastHit);
			bool found = false;
			foreach (var c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Cast(ray, maxDistance, out var hit) && (!found || hit.m_Distance < hitInfo.m_Distance))
				{
					hitInfo = hit;
					found = true;
				}
			}
			return found;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
		}

		static List<Collider> Colliders()
		{
			var found = new List<Collider>();
			foreach (var go in Engine.sceneObjects)
			{
				if (go.activeInHierarchy)
				{
					foreach (var c in go.components)
					{
						if (c is Collider collider && collider.live)
						{
							found.Add(collider);
						}
					}
				}
			}
			return found;
		}

		// One frame: the bodies move, then each pair whose world boxes overlap gets its messages.
		static void Step()
		{
			foreach (var go in Engine.sceneObjects.ToArray())
			{
				if (go.activeInHierarchy)
				{
					foreach (var body in go.GetComponents<Rigidbody>())
					{
						body.Integrate(Time.deltaTime);
					}
				}
			}
			var live = Colliders();
			var now = new Dictionary<(int, int), Contact>();
			var messages = new List<(Collider to, string message, object arg)>();
			for (int i = 0; i < live.Count; i++)
			{
				for (int j = i + 1; j < live.Count; j++)
				{
					Collider a = live[i];
					Collider b = live[j];
					bool trigger = a.isTrigger || b.isTrigger;
					if (!Interact(a, b) || !(trigger || Dynamic(a) || Dynamic(b)) || !Overlap(a.bounds, b.bounds))
					{
						continue;
					}
					var key = (Math.Min(a.GetInstanceID(), b.GetInstanceID()), Math.Max(a.GetInstanceID(), b.GetInstanceID()));
					bool was = contacts.ContainsKey(key);
					now[key] = new Contact { a = a, b = b, trigger = trigger };
					if (trigger)
					{
						string message = was ? "OnTriggerStay" : "OnTriggerEnter";
						messages.Add((a, message, b));
						messages.Add((b, message, a));
					}
					else if (!was)
					{
						messages.Add((a, "OnCollisionEnter", new Collision { other = b }));
						messages.Add((b, "OnCollisionEnter", new Collision { other = a }));
					}
				}
			}
			// A pair that came apart gets OnTriggerExit; one whose collider was disabled, deactivated or
			// destroyed gets nothing, as in Unity.
			foreach (var pair in contacts)
			{
				var c = pair.Value;
				if (c.trigger && !now.ContainsKey(pair.Key) && c.a.live && c.b.live)
				{
					messages.Add((c.a, "OnTriggerExit", c.b));
					messages.Add((c.b, "OnTriggerExit", c.a));
				}
			}
			contacts = now;
			// Sent as Unity sends them, to every script of the object, disabled ones too.
			foreach (var m in messages)
			{
				m.to.gameObject.SendMessage(m.message, m.arg, SendMessageOptions.DontRequireReceiver);
			}
		}

		// Two colliders touch when one of them moves as a body (a Rigidbody on it or a parent, or a
		// CharacterController) and they are not parts of one object or one body.
		static bool Interact(Collider a, Collider b)
		{
			var bodyA = a.attachedRigidbody;
			var bodyB = b.attachedRigidbody;
			if (a.gameObject == b.gameObject || (bodyA != null && bodyA == bodyB))
			{
				return false;
			}
			return bodyA != null || bodyB != null || a is CharacterController || b is CharacterController;
		}

		static bool Dynamic(Collider c)
		{
			var body = c.attachedRigidbody;
			return body != null && !body.isKinematic;
		}

		static bool Overlap(Bounds a, Bounds b)
		{
			Vector3 aMin = a.min, aMax = a.max, bMin = b.min, bMax = b.max;
			return aMin.x < bMax.x && bMin.x < aMax.x && aMin.y < bMax.y && bMin.y < aMax.y && aMin.z < bMax.z && bMin.z < aMax.z;
		}
	}
}
