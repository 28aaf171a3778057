// Stand-in for UnityEngine.Bounds (Unity's engine, not served by any registry): an axis-aligned box from a centre and half-sizes.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Bounds
	{
		Vector3 m_Center;
		Vector3 m_Extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			m_Center = center;
			m_Extents = size * 0.5f;
		}

		internal Vector3 center
		{
			get { return m_Center; }
			set { m_Center = value; }
		}

		internal Vector3 extents
		{
			get { return m_Extents; }
			set { m_Extents = value; }
		}

		public Vector3 size
		{
			get { return m_Extents * 2f; }
			internal set { m_Extents = value * 0.5f; }
		}

		public Vector3 min
		{
			get { return m_Center - m_Extents; }
			internal set { SetMinMax(value, max); }
		}

		public Vector3 max
		{
			get { return m_Center + m_Extents; }
			internal set { SetMinMax(min, value); }
		}

		internal void SetMinMax(Vector3 min, Vector3 max)
		{
			m_Extents = (max - min) * 0.5f;
			m_Center = min + m_Extents;
		}

		// Grows the box just enough to hold the point.
		public void Encapsulate(Vector3 point)
		{
			SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));
		}

		internal void Encapsulate(Bounds bounds)
		{
			Encapsulate(bounds.m_Center - bounds.m_Extents);
			Encapsulate(bounds.m_Center + bounds.m_Extents);
		}

		// Grows each side by amount / 2, so the size grows by amount.
		internal void Expand(float amount)
		{
			amount *= 0.5f;
			m_Extents += new Vector3(amount, amount, amount);
		}

		// Faces included.
		internal bool Contains(Vector3 point)
		{
			Vector3 lo = min;
			Vector3 hi = max;
			return point.x >= lo.x && point.x <= hi.x
				&& point.y >= lo.y && point.y <= hi.y
				&& point.z >= lo.z && point.z <= hi.z;
		}

		// Slab method. distance is where the ray enters the box, negative when the origin is inside;
		// false when the ray misses or the box lies wholly behind the origin.
		internal bool IntersectRay(Ray ray, out float distance)
		{
			double tMin = double.NegativeInfinity;
			double tMax = double.PositiveInfinity;
			Vector3 lo = min;
			Vector3 hi = max;
			Vector3 origin = ray.origin;
			Vector3 direction = ray.direction;
			double[] o = { origin.x, origin.y, origin.z };
			double[] d = { direction.x, direction.y, direction.z };
			double[] slabLo = { lo.x, lo.y, lo.z };
			double[] slabHi = { hi.x, hi.y, hi.z };
			for (int axis = 0; axis < 3; axis++)
			{
				if (Math.Abs(d[axis]) < 1e-12)
				{
					// Parallel to this slab: a miss unless the origin lies between its faces.
					if (o[axis] < slabLo[axis] || o[axis] > slabHi[axis])
					{
						distance = 0f;
						return false;
					}
					continue;
				}
				double t1 = (slabLo[axis] - o[axis]) / d[axis];
				double t2 = (slabHi[axis] - o[axis]) / d[axis];
				if (t1 > t2)
				{
					double swap = t1;
					t1 = t2;
					t2 = swap;
				}
				tMin = Math.Max(tMin, t1);
				tMax = Math.Min(tMax, t2);
			}
			if (tMax < tMin || tMax < 0.0)
			{
				distance = 0f;
				return false;
			}
			distance = (float)tMin;
			return true;
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "Center: {0}, Extents: {1}", m_Center, m_Extents);
		}
	}
}
