// Stand-in for UnityEngine.Quaternion (Unity's engine, not served by any registry): real rotation maths in Unity's left-handed convention.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Quaternion
	{
		// Unity's Quaternion.kEpsilon: rotations whose dot product exceeds 1 - kEpsilon are equal.
		internal const float kEpsilon = 0.000001f;

		// The game's scripts never read the components; the other stand-ins may.
		public float x;
		public float y;
		public float z;
		public float w;

		internal Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity
		{
			get { return new Quaternion(0f, 0f, 0f, 1f); }
		}

		// Degrees, each in [0, 360), such that Euler(eulerAngles) gives this rotation back.
		public Vector3 eulerAngles
		{
			get { return ToEulerDegrees(this); }
			internal set { this = Euler(value); }
		}

		// Rotates z degrees about z, then x degrees about x, then y degrees about y (all world axes):
		// the result is qY * qX * qZ.
		public static Quaternion Euler(float x, float y, float z)
		{
			double hx = x * (Math.PI / 360.0);
			double hy = y * (Math.PI / 360.0);
			double hz = z * (Math.PI / 360.0);
			double sx = Math.Sin(hx), cx = Math.Cos(hx);
			double sy = Math.Sin(hy), cy = Math.Cos(hy);
			double sz = Math.Sin(hz), cz = Math.Cos(hz);
			// qY * qX, then times qZ, expanded.
			double yxW = cy * cx;
			double yxX = cy * sx;
			double yxY = sy * cx;
			double yxZ = -sy * sx;
			return new Quaternion(
				(float)(yxX * cz + yxY * sz),
				(float)(yxY * cz - yxX * sz),
				(float)(yxW * sz + yxZ * cz),
				(float)(yxW * cz - yxZ * sz));
		}

		public static Quaternion Euler(Vector3 euler)
		{
			return Euler(euler.x, euler.y, euler.z);
		}

		internal static float Dot(Quaternion a, Quaternion b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		}

		internal static Quaternion Inverse(Quaternion q)
		{
			float n = Dot(q, q);
			if (n < Mathf.Epsilon)
			{
				return identity;
			}
			return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		internal static Quaternion Normalize(Quaternion q)
		{
			float mag = (float)Math.Sqrt(Dot(q, q));
			if (mag < Mathf.Epsilon)
			{
				return identity;
			}
			return new Quaternion(q.x / mag, q.y / mag, q.z / mag, q.w / mag);
		}

		// Angle in degrees between the two rotations.
		internal static float Angle(Quaternion a, Quaternion b)
		{
			float dot = Math.Min(Math.Abs(Dot(a, b)), 1f);
			return dot > 1f - kEpsilon ? 0f : (float)Math.Acos(dot) * 2f * Mathf.Rad2Deg;
		}

		public static Quaternion LookRotation(Vector3 forward)
		{
			return LookRotation(forward, Vector3.up);
		}

		// Turns Vector3.forward onto forward and Vector3.up as near to upwards as it can. A zero forward
		// gives identity; an upwards parallel to forward gives the shortest turn from Vector3.forward.
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			Vector3 f = forward.normalized;
			if (f.sqrMagnitude < 0.5f)
			{
				return identity;
			}
			Vector3 r = Vector3.Cross(upwards, f);
			if (r.sqrMagnitude < 1e-12f)
			{
				return FromToRotation(Vector3.forward, f);
			}
			r = r.normalized;
			Vector3 u = Vector3.Cross(f, r);
			return FromBasis(r, u, f);
		}

		// The rotation whose matrix has columns r, u and f (an orthonormal, right-handed-determinant basis).
		static Quaternion FromBasis(Vector3 r, Vector3 u, Vector3 f)
		{
			double m00 = r.x, m01 = u.x, m02 = f.x;
			double m10 = r.y, m11 = u.y, m12 = f.y;
			double m20 = r.z, m21 = u.z, m22 = f.z;
			double trace = m00 + m11 + m22;
			double qx, qy, qz, qw;
			if (trace > 0.0)
			{
				double s = Math.Sqrt(trace + 1.0) * 2.0;
				qw = 0.25 * s;
				qx = (m21 - m12) / s;
				qy = (m02 - m20) / s;
				qz = (m10 - m01) / s;
			}
			else if (m00 > m11 && m00 > m22)
			{
				double s = Math.Sqrt(1.0 + m00 - m11 - m22) * 2.0;
				qw = (m21 - m12) / s;
				qx = 0.25 * s;
				qy = (m01 + m10) / s;
				qz = (m02 + m20) / s;
			}
			else if (m11 > m22)
			{
				double s = Math.Sqrt(1.0 + m11 - m00 - m22) * 2.0;
				qw = (m02 - m20) / s;
				qx = (m01 + m10) / s;
				qy = 0.25 * s;
				qz = (m12 + m21) / s;
			}
			else
			{
				double s = Math.Sqrt(1.0 + m22 - m00 - m11) * 2.0;
				qw = (m10 - m01) / s;
				qx = (m02 + m20) / s;
				qy = (m12 + m21) / s;
				qz = 0.25 * s;
			}
			double n = Math.Sqrt(qx * qx + qy * qy + qz * qz + qw * qw);
			return new Quaternion((float)(qx / n), (float)(qy / n), (float)(qz / n), (float)(qw / n));
		}

		// The shortest rotation that turns fromDirection onto toDirection.
		public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
		{
			Vector3 a = fromDirection.normalized;
			Vector3 b = toDirection.normalized;
			if (a.sqrMagnitude < 0.5f || b.sqrMagnitude < 0.5f)
			{
				return identity;
			}
			double dot = (double)a.x * b.x + (double)a.y * b.y + (double)a.z * b.z;
			if (dot < -0.999999)
			{
				// Opposite directions: half a turn about any axis perpendicular to fromDirection.
				Vector3 axis = Vector3.Cross(Vector3.right, a);
				if (axis.sqrMagnitude < 1e-6f)
				{
					axis = Vector3.Cross(Vector3.up, a);
				}
				axis = axis.normalized;
				return new Quaternion(axis.x, axis.y, axis.z, 0f);
			}
			Vector3 c = Vector3.Cross(a, b);
			double qw = 1.0 + dot;
			double n = Math.Sqrt((double)c.x * c.x + (double)c.y * c.y + (double)c.z * c.z + qw * qw);
			return new Quaternion((float)(c.x / n), (float)(c.y / n), (float)(c.z / n), (float)(qw / n));
		}

		// Spherical interpolation along the shorter arc, t clamped to [0, 1].
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			double dot = (double)a.x * b.x + (double)a.y * b.y + (double)a.z * b.z + (double)a.w * b.w;
			double sign = 1.0;
			if (dot < 0.0)
			{
				dot = -dot;
				sign = -1.0;
			}
			double wa, wb;
			if (dot > 0.9995)
			{
				wa = 1.0 - t;
				wb = t;
			}
			else
			{
				double theta = Math.Acos(dot);
				double sinTheta = Math.Sin(theta);
				wa = Math.Sin((1.0 - t) * theta) / sinTheta;
				wb = Math.Sin(t * theta) / sinTheta;
			}
			wb *= sign;
			double qx = wa * a.x + wb * b.x;
			double qy = wa * a.y + wb * b.y;
			double qz = wa * a.z + wb * b.z;
			double qw = wa * a.w + wb * b.w;
			double n = Math.Sqrt(qx * qx + qy * qy + qz * qz + qw * qw);
			if (n < 1e-12)
			{
				return identity;
			}
			return new Quaternion((float)(qx / n), (float)(qy / n), (float)(qz / n), (float)(qw / n));
		}

		// Linear interpolation along the shorter arc, normalised afterwards, t clamped to [0, 1].
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			float wb = Dot(a, b) < 0f ? -t : t;
			float wa = 1f - t;
			return Normalize(new Quaternion(
				wa * a.x + wb * b.x,
				wa * a.y + wb * b.y,
				wa * a.z + wb * b.z,
				wa * a.w + wb * b.w));
		}

		// lhs * rhs applies rhs first, then lhs.
		public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
		{
			return new Quaternion(
				lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
				lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
				lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
				lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
		}

		// Rotates the point: Euler(0, 90, 0) * Vector3.forward is Vector3.right.
		public static Vector3 operator *(Quaternion rotation, Vector3 point)
		{
			float x2 = rotation.x * 2f;
			float y2 = rotation.y * 2f;
			float z2 = rotation.z * 2f;
			float xx = rotation.x * x2;
			float yy = rotation.y * y2;
			float zz = rotation.z * z2;
			float xy = rotation.x * y2;
			float xz = rotation.x * z2;
			float yz = rotation.y * z2;
			float wx = rotation.w * x2;
			float wy = rotation.w * y2;
			float wz = rotation.w * z2;
			return new Vector3(
				(1f - (yy + zz)) * point.x + (xy - wz) * point.y + (xz + wy) * point.z,
				(xy + wz) * point.x + (1f - (xx + zz)) * point.y + (yz - wx) * point.z,
				(xz - wy) * point.x + (yz + wx) * point.y + (1f - (xx + yy)) * point.z);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
		}

		// For R = Ry * Rx * Rz: R12 = -sin(x), R02 / R22 = tan(y), R10 / R11 = tan(z).
		static Vector3 ToEulerDegrees(Quaternion q)
		{
			double n = (double)q.x * q.x + (double)q.y * q.y + (double)q.z * q.z + (double)q.w * q.w;
			if (n < 1e-20)
			{
				return Vector3.zero;
			}
			double s = 2.0 / n;
			double qx = q.x, qy = q.y, qz = q.z, qw = q.w;
			double r00 = 1.0 - s * (qy * qy + qz * qz);
			double r02 = s * (qx * qz + qw * qy);
			double r10 = s * (qx * qy + qw * qz);
			double r11 = 1.0 - s * (qx * qx + qz * qz);
			double r12 = s * (qy * qz - qw * qx);
			double r20 = s * (qx * qz - qw * qy);
			double r22 = 1.0 - s * (qx * qx + qy * qy);
			double sinX = -r12;
			double ex, ey, ez;
			if (sinX >= 0.999999)
			{
				ex = Math.PI / 2.0;
				ey = Math.Atan2(-r20, r00);
				ez = 0.0;
			}
			else if (sinX <= -0.999999)
			{
				ex = -Math.PI / 2.0;
				ey = Math.Atan2(-r20, r00);
				ez = 0.0;
			}
			else
			{
				ex = Math.Asin(sinX);
				ey = Math.Atan2(r02, r22);
				ez = Math.Atan2(r10, r11);
			}
			return new Vector3(WrapDegrees(ex), WrapDegrees(ey), WrapDegrees(ez));
		}

		static float WrapDegrees(double radians)
		{
			double degrees = radians * (180.0 / Math.PI);
			degrees %= 360.0;
			if (degrees < 0.0)
			{
				degrees += 360.0;
			}
			float result = (float)degrees;
			return result >= 360f ? 0f : result;
		}
	}
}
