// Stand-in for UnityEngine.GeometryUtility (Unity's engine, not served by any registry): a camera's
// frustum planes and the box test against them, real.
namespace UnityEngine
{
	public static class GeometryUtility
	{
		// Left, right, bottom, top, near, far; the normals point inwards.
		public static Plane[] CalculateFrustumPlanes(Camera camera)
		{
			var m = camera.projectionMatrix * camera.worldToCameraMatrix;
			var planes = new Plane[6];
			for (int i = 0; i < 6; i++)
			{
				float sign = i % 2 == 0 ? 1f : -1f;
				int row = i / 2;
				var n = new Vector3(m[3, 0] + sign * m[row, 0], m[3, 1] + sign * m[row, 1], m[3, 2] + sign * m[row, 2]);
				float d = m[3, 3] + sign * m[row, 3];
				float length = n.magnitude;
				planes[i] = new Plane { normal = n * (1f / length), distance = d / length };
			}
			return planes;
		}

		// True when the box is inside every plane or crosses it.
		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			foreach (var plane in planes)
			{
				var n = plane.normal;
				var farthest = bounds.center + new Vector3(n.x >= 0f ? bounds.extents.x : -bounds.extents.x, n.y >= 0f ? bounds.extents.y : -bounds.extents.y, n.z >= 0f ? bounds.extents.z : -bounds.extents.z);
				if (plane.GetDistanceToPoint(farthest) < 0f)
				{
					return false;
				}
			}
			return true;
		}
	}
}
