// Stand-in for NGUI's NGUIMath (an outside library, not served by any registry): the bounds of the
// widgets under a transform.
using UnityEngine;

public static class NGUIMath
{
	// The box holding every widget under the transform (itself included), in its own space.
	public static Bounds CalculateRelativeWidgetBounds(Transform trans, bool considerInactive)
	{
		return CalculateRelativeWidgetBounds(trans, trans, considerInactive);
	}

	// The widgets under content, in relativeTo's space; an empty box at the origin when there are none.
	internal static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content, bool considerInactive)
	{
		bool any = false;
		var bounds = new Bounds(Vector3.zero, Vector3.zero);
		foreach (var w in content.GetComponentsInChildren<UIWidget>(considerInactive))
		{
			if (!considerInactive && !w.enabled)
			{
				continue;
			}
			float x = w.width * 0.5f;
			float y = w.height * 0.5f;
			foreach (var corner in new[] { new Vector3(-x, -y, 0f), new Vector3(-x, y, 0f), new Vector3(x, y, 0f), new Vector3(x, -y, 0f) })
			{
				var p = relativeTo.InverseTransformPoint(w.transform.TransformPoint(corner));
				if (any)
				{
					bounds.Encapsulate(p);
				}
				else
				{
					bounds = new Bounds(p, Vector3.zero);
					any = true;
				}
			}
		}
		return bounds;
	}
}
