// Stand-in for NGUI's UIPanel and UIRoot (an outside library, not served by any registry): the
// panel keeps its clip region, which scroll views move; the root gives the UI's height in units.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public bool showInPanelTool = true;
	// Added to the clip region's centre when a scroll view moves the panel, so the clipped area
	// stays where it is on screen.
	internal Vector2 clipOffset;

	// The clip region in the panel's space: centre (x, y) and size (z, w).
	public Vector4 clipRange { get; set; }

	// The clip region with the scroll offset; with no clipping, the whole screen.
	internal Vector4 finalClipRegion
	{
		get
		{
			var r = clipRange;
			return new Vector4(r.x + clipOffset.x, r.y + clipOffset.y, r.z > 0f ? r.z : Screen.width, r.w > 0f ? r.w : Screen.height);
		}
	}

	// The first panel on the transform or above it.
	public static UIPanel Find(Transform trans)
	{
		return NGUITools.FindInParents<UIPanel>(trans);
	}

	// NGUI rebuilds the panel's draw calls; nothing is drawn here, so there is nothing to rebuild.
	public void Refresh()
	{
	}
}

public class UIRoot : MonoBehaviour
{
	// NGUI's pixel-perfect root: the screen's height, kept within NGUI's default limits.
	public int activeHeight
	{
		get { return System.Math.Clamp(Screen.height, 320, 1536); }
	}
}
