// Stand-in for UnityEngine.Matrix4x4 (Unity's engine, not served by any registry): real 4x4 matrix maths, column vectors, OpenGL-style clip space.
using System;
using System.Globalization;

namespace UnityEngine
{
	// The game's scripts never touch matrices; the members are for the other stand-ins (camera projection,
	// transforms), hence internal, but for the operators, which C# requires to be public.
	public struct Matrix4x4
	{
		// mRC: row R, column C.
		internal float m00, m01, m02, m03;
		internal float m10, m11, m12, m13;
		internal float m20, m21, m22, m23;
		internal float m30, m31, m32, m33;

		Matrix4x4(Vector4 column0, Vector4 column1, Vector4 column2, Vector4 column3)
		{
			m00 = column0.x; m01 = column1.x; m02 = column2.x; m03 = column3.x;
			m10 = column0.y; m11 = column1.y; m12 = column2.y; m13 = column3.y;
			m20 = column0.z; m21 = column1.z; m22 = column2.z; m23 = column3.z;
			m30 = column0.w; m31 = column1.w; m32 = column2.w; m33 = column3.w;
		}

		static Matrix4x4 zero
		{
			get { return new Matrix4x4(); }
		}

		internal static Matrix4x4 identity
		{
			get
			{
				Matrix4x4 m = new Matrix4x4();
				m.m00 = 1f;
				m.m11 = 1f;
				m.m22 = 1f;
				m.m33 = 1f;
				return m;
			}
		}

		internal float this[int row, int column]
		{
			get
			{
				switch (row * 4 + column)
				{
					case 0: return m00;
					case 1: return m01;
					case 2: return m02;
					case 3: return m03;
					case 4: return m10;
					case 5: return m11;
					case 6: return m12;
					case 7: return m13;
					case 8: return m20;
					case 9: return m21;
					case 10: return m22;
					case 11: return m23;
					case 12: return m30;
					case 13: return m31;
					case 14: return m32;
					case 15: return m33;
					default: throw new IndexOutOfRangeException("Invalid matrix index!");
				}
			}
			set
			{
				if (row < 0 || row > 3 || column < 0 || column > 3)
				{
					throw new IndexOutOfRangeException("Invalid matrix index!");
				}
				switch (row * 4 + column)
				{
					case 0: m00 = value; break;
					case 1: m01 = value; break;
					case 2: m02 = value; break;
					case 3: m03 = value; break;
					case 4: m10 = value; break;
					case 5: m11 = value; break;
					case 6: m12 = value; break;
					case 7: m13 = value; break;
					case 8: m20 = value; break;
					case 9: m21 = value; break;
					case 10: m22 = value; break;
					case 11: m23 = value; break;
					case 12: m30 = value; break;
					case 13: m31 = value; break;
					case 14: m32 = value; break;
					default: m33 = value; break;
				}
			}
		}

		// Translation, then rotation, then scale applied to a point in that order of nesting:
		// p' = pos + rot * (scale * p).
		internal static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Vector3 xAxis = q * new Vector3(s.x, 0f, 0f);
			Vector3 yAxis = q * new Vector3(0f, s.y, 0f);
			Vector3 zAxis = q * new Vector3(0f, 0f, s.z);
			return new Matrix4x4(
				new Vector4(xAxis.x, xAxis.y, xAxis.z, 0f),
				new Vector4(yAxis.x, yAxis.y, yAxis.z, 0f),
				new Vector4(zAxis.x, zAxis.y, zAxis.z, 0f),
				new Vector4(pos.x, pos.y, pos.z, 1f));
		}

		// OpenGL-style projection, as Unity's: the camera looks down -z, and view-space z = -near maps to
		// clip z / w = -1, z = -far to +1. fov is the vertical field of view in degrees.
		internal static Matrix4x4 Perspective(float fov, float aspect, float zNear, float zFar)
		{
			double cot = 1.0 / Math.Tan(fov * (Math.PI / 360.0));
			double depth = zNear - zFar;
			Matrix4x4 m = new Matrix4x4();
			m.m00 = (float)(cot / aspect);
			m.m11 = (float)cot;
			m.m22 = (float)((zFar + zNear) / depth);
			m.m23 = (float)(2.0 * zFar * zNear / depth);
			m.m32 = -1f;
			return m;
		}

		// OpenGL-style orthographic projection: the box maps onto [-1, 1] on each axis, view-space
		// z = -zNear to -1 and z = -zFar to +1.
		internal static Matrix4x4 Ortho(float left, float right, float bottom, float top, float zNear, float zFar)
		{
			Matrix4x4 m = identity;
			m.m00 = 2f / (right - left);
			m.m11 = 2f / (top - bottom);
			m.m22 = -2f / (zFar - zNear);
			m.m03 = -(right + left) / (right - left);
			m.m13 = -(top + bottom) / (top - bottom);
			m.m23 = -(zFar + zNear) / (zFar - zNear);
			return m;
		}

		// The inverse by cofactors in double precision; a singular matrix gives zero, as in Unity.
		internal Matrix4x4 inverse
		{
			get
			{
				double[] a = new double[16];
				for (int i = 0; i < 16; i++)
				{
					a[i] = this[i / 4, i % 4];
				}
				double[] inv = new double[16];
				inv[0] = a[5] * a[10] * a[15] - a[5] * a[11] * a[14] - a[9] * a[6] * a[15] + a[9] * a[7] * a[14] + a[13] * a[6] * a[11] - a[13] * a[7] * a[10];
				inv[4] = -a[4] * a[10] * a[15] + a[4] * a[11] * a[14] + a[8] * a[6] * a[15] - a[8] * a[7] * a[14] - a[12] * a[6] * a[11] + a[12] * a[7] * a[10];
				inv[8] = a[4] * a[9] * a[15] - a[4] * a[11] * a[13] - a[8] * a[5] * a[15] + a[8] * a[7] * a[13] + a[12] * a[5] * a[11] - a[12] * a[7] * a[9];
				inv[12] = -a[4] * a[9] * a[14] + a[4] * a[10] * a[13] + a[8] * a[5] * a[14] - a[8] * a[6] * a[13] - a[12] * a[5] * a[10] + a[12] * a[6] * a[9];
				inv[1] = -a[1] * a[10] * a[15] + a[1] * a[11] * a[14] + a[9] * a[2] * a[15] - a[9] * a[3] * a[14] - a[13] * a[2] * a[11] + a[13] * a[3] * a[10];
				inv[5] = a[0] * a[10] * a[15] - a[0] * a[11] * a[14] - a[8] * a[2] * a[15] + a[8] * a[3] * a[14] + a[12] * a[2] * a[11] - a[12] * a[3] * a[10];
				inv[9] = -a[0] * a[9] * a[15] + a[0] * a[11] * a[13] + a[8] * a[1] * a[15] - a[8] * a[3] * a[13] - a[12] * a[1] * a[11] + a[12] * a[3] * a[9];
				inv[13] = a[0] * a[9] * a[14] - a[0] * a[10] * a[13] - a[8] * a[1] * a[14] + a[8] * a[2] * a[13] + a[12] * a[1] * a[10] - a[12] * a[2] * a[9];
				inv[2] = a[1] * a[6] * a[15] - a[1] * a[7] * a[14] - a[5] * a[2] * a[15] + a[5] * a[3] * a[14] + a[13] * a[2] * a[7] - a[13] * a[3] * a[6];
				inv[6] = -a[0] * a[6] * a[15] + a[0] * a[7] * a[14] + a[4] * a[2] * a[15] - a[4] * a[3] * a[14] - a[12] * a[2] * a[7] + a[12] * a[3] * a[6];
				inv[10] = a[0] * a[5] * a[15] - a[0] * a[7] * a[13] - a[4] * a[1] * a[15] + a[4] * a[3] * a[13] + a[12] * a[1] * a[7] - a[12] * a[3] * a[5];
				inv[14] = -a[0] * a[5] * a[14] + a[0] * a[6] * a[13] + a[4] * a[1] * a[14] - a[4] * a[2] * a[13] - a[12] * a[1] * a[6] + a[12] * a[2] * a[5];
				inv[3] = -a[1] * a[6] * a[11] + a[1] * a[7] * a[10] + a[5] * a[2] * a[11] - a[5] * a[3] * a[10] - a[9] * a[2] * a[7] + a[9] * a[3] * a[6];
				inv[7] = a[0] * a[6] * a[11] - a[0] * a[7] * a[10] - a[4] * a[2] * a[11] + a[4] * a[3] * a[10] + a[8] * a[2] * a[7] - a[8] * a[3] * a[6];
				inv[11] = -a[0] * a[5] * a[11] + a[0] * a[7] * a[9] + a[4] * a[1] * a[11] - a[4] * a[3] * a[9] - a[8] * a[1] * a[7] + a[8] * a[3] * a[5];
				inv[15] = a[0] * a[5] * a[10] - a[0] * a[6] * a[9] - a[4] * a[1] * a[10] + a[4] * a[2] * a[9] + a[8] * a[1] * a[6] - a[8] * a[2] * a[5];
				double det = a[0] * inv[0] + a[1] * inv[4] + a[2] * inv[8] + a[3] * inv[12];
				if (det == 0.0 || double.IsNaN(det) || double.IsInfinity(det))
				{
					return zero;
				}
				Matrix4x4 result = new Matrix4x4();
				for (int i = 0; i < 16; i++)
				{
					result[i / 4, i % 4] = (float)(inv[i] / det);
				}
				return result;
			}
		}

		public static Matrix4x4 operator *(Matrix4x4 lhs, Matrix4x4 rhs)
		{
			Matrix4x4 m = new Matrix4x4();
			for (int r = 0; r < 4; r++)
			{
				for (int c = 0; c < 4; c++)
				{
					m[r, c] = lhs[r, 0] * rhs[0, c] + lhs[r, 1] * rhs[1, c] + lhs[r, 2] * rhs[2, c] + lhs[r, 3] * rhs[3, c];
				}
			}
			return m;
		}

		// The point with w = 1, divided by the resulting w (the perspective divide).
		internal Vector3 MultiplyPoint(Vector3 point)
		{
			float x = m00 * point.x + m01 * point.y + m02 * point.z + m03;
			float y = m10 * point.x + m11 * point.y + m12 * point.z + m13;
			float z = m20 * point.x + m21 * point.y + m22 * point.z + m23;
			float w = m30 * point.x + m31 * point.y + m32 * point.z + m33;
			w = 1f / w;
			return new Vector3(x * w, y * w, z * w);
		}

		// The point with w = 1, ignoring the bottom row (affine matrices only).
		internal Vector3 MultiplyPoint3x4(Vector3 point)
		{
			return new Vector3(
				m00 * point.x + m01 * point.y + m02 * point.z + m03,
				m10 * point.x + m11 * point.y + m12 * point.z + m13,
				m20 * point.x + m21 * point.y + m22 * point.z + m23);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture,
				"{0:F5}\t{1:F5}\t{2:F5}\t{3:F5}\n{4:F5}\t{5:F5}\t{6:F5}\t{7:F5}\n{8:F5}\t{9:F5}\t{10:F5}\t{11:F5}\n{12:F5}\t{13:F5}\t{14:F5}\t{15:F5}\n",
				m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33);
		}
	}
}
