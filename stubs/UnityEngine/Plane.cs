// Stand-in for UnityEngine.Plane (Unity's engine, not served by any registry): a unit normal and a signed distance, dot(normal, p) + distance = 0.
using System.Globalization;

namespace UnityEngine
{
	public struct Plane
	{
		Vector3 m_Normal;
		float m_Distance;

		// The plane through inPoint facing along inNormal (normalised).
		public Plane(Vector3 inNormal, Vector3 inPoint)
		{
			m_Normal = inNormal.normalized;
			m_Distance = -Vector3.Dot(m_Normal, inPoint);
		}

		// The plane through three points; seen from the side the normal points to, a, b, c run clockwise
		// (left-handed), as in Unity.
		internal Plane(Vector3 a, Vector3 b, Vector3 c)
		{
			m_Normal = Vector3.Cross(b - a, c - a).normalized;
			m_Distance = -Vector3.Dot(m_Normal, a);
		}

		internal Vector3 normal
		{
			get { return m_Normal; }
			set { m_Normal = value; }
		}

		internal float distance
		{
			get { return m_Distance; }
			set { m_Distance = value; }
		}

		// Signed: positive on the side the normal points to.
		public float GetDistanceToPoint(Vector3 point)
		{
			return Vector3.Dot(m_Normal, point) + m_Distance;
		}

		// enter is the distance along the ray to the plane; false when the ray is parallel (enter 0) or
		// the plane is behind the origin (enter negative).
		internal bool Raycast(Ray ray, out float enter)
		{
			float vdot = Vector3.Dot(ray.direction, m_Normal);
			float ndot = -Vector3.Dot(ray.origin, m_Normal) - m_Distance;
			if (Mathf.Approximately(vdot, 0f))
			{
				enter = 0f;
				return false;
			}
			enter = ndot / vdot;
			return enter > 0f;
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "(normal:{0}, distance:{1:F1})", m_Normal, m_Distance);
		}
	}
}
