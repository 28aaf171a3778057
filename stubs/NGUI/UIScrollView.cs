// Stand-in for NGUI's UIScrollView, UIScrollBar, UIDragScrollView and UICenterOnChild (an outside
// library, not served by any registry): a panel whose content scrolls sideways (NGUI's default
// movement) within its clip region; moves are made at once, where NGUI springs over a few frames.
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
	// The bar that shows, and sets, how far the view has scrolled (scene data).
	public UIScrollBar horizontalScrollBar;

	UIPanel panel
	{
		get { return GetComponent<UIPanel>(); }
	}

	// The content's box in the scroll view's space.
	Bounds bounds
	{
		get { return NGUIMath.CalculateRelativeWidgetBounds(transform, false); }
	}

	// The left edge of the view, in the scroll view's space.
	float viewMin
	{
		get
		{
			var r = panel.finalClipRegion;
			return r.x - r.z * 0.5f;
		}
	}

	// How far the content can scroll: how much wider it is than the view.
	float range
	{
		get { return bounds.size.x - panel.finalClipRegion.z; }
	}

	// True when the content is wider than the view.
	public bool shouldMoveHorizontally
	{
		get { return Mathf.RoundToInt(range) > 0; }
	}

	void Start()
	{
		if (horizontalScrollBar != null)
		{
			horizontalScrollBar.scrollView = this;
			UpdateScrollbars();
		}
	}

	// Moves the content by relative, keeping the clip region where it is.
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		panel.clipOffset -= new Vector2(relative.x, relative.y);
		UpdateScrollbars();
	}

	// Scrolls back to the start: the content's left edge at the view's left edge.
	public void ResetPosition()
	{
		SetDragAmount(0f);
	}

	// Brings the content back to fill the view (or to its left edge when it is narrower); true when
	// it had to move.
	public bool RestrictWithinBounds(bool instant)
	{
		var b = bounds;
		var r = panel.finalClipRegion;
		float move = 0f;
		if (b.size.x <= r.z || b.min.x > viewMin)
		{
			move = viewMin - b.min.x;
		}
		else if (b.max.x < r.x + r.z * 0.5f)
		{
			move = r.x + r.z * 0.5f - b.max.x;
		}
		if (Mathf.Abs(move) < 0.01f)
		{
			return false;
		}
		MoveRelative(new Vector3(move, 0f, 0f));
		return true;
	}

	// Scrolls to a point between the start (0) and the end (1).
	internal void SetDragAmount(float amount)
	{
		float target = bounds.min.x + Mathf.Max(0f, range) * amount;
		MoveRelative(new Vector3(viewMin - target, 0f, 0f));
	}

	// A drag of delta screen pixels, in the UI's units.
	internal void Drag(Vector2 delta)
	{
		var root = NGUITools.FindInParents<UIRoot>(transform);
		float scale = root != null ? (float)root.activeHeight / Screen.height : 1f;
		MoveRelative(new Vector3(delta.x * scale, 0f, 0f));
	}

	void UpdateScrollbars()
	{
		if (horizontalScrollBar != null)
		{
			horizontalScrollBar.mValue = range > 0f ? Mathf.Clamp01((viewMin - bounds.min.x) / range) : 0f;
		}
	}
}

public class UIScrollBar : MonoBehaviour
{
	internal float mValue;
	// The scroll view that follows the bar.
	internal UIScrollView scrollView;

	// From 0 at the start to 1 at the end; setting it scrolls the view.
	public float value
	{
		get { return mValue; }
		set
		{
			mValue = Mathf.Clamp01(value);
			if (scrollView != null)
			{
				scrollView.SetDragAmount(mValue);
			}
		}
	}

	// NGUI 2's name for value.
	public float scrollValue
	{
		get { return value; }
		set { this.value = value; }
	}
}

// Lets a drag that starts on the object scroll the scroll view.
public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	void Start()
	{
		if (scrollView == null)
		{
			scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
		}
	}

	void OnPress(bool pressed)
	{
		if (!pressed && scrollView != null && enabled)
		{
			scrollView.RestrictWithinBounds(false);
		}
	}

	void OnDrag(Vector2 delta)
	{
		if (scrollView != null && enabled)
		{
			scrollView.Drag(delta);
		}
	}
}

// On the scroll view's grid: scrolls so that a child sits at the view's centre, and tells it with
// "OnCenter", or "OnCenterAgain" when it was already the centred one (the maker's change to NGUI).
public class UICenterOnChild : MonoBehaviour
{
	GameObject centeredObject;

	// Centres on the active child nearest the view's centre.
	public void Recenter()
	{
		var scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (scrollView == null)
		{
			return;
		}
		var panel = scrollView.GetComponent<UIPanel>();
		var r = panel.finalClipRegion;
		var centre = panel.transform.TransformPoint(new Vector3(r.x, r.y, 0f));
		Transform closest = null;
		float best = float.MaxValue;
		foreach (var t in UIWidgetContainer.ActiveChildren(transform))
		{
			float d = Vector3.Distance(t.position, centre);
			if (d < best)
			{
				best = d;
				closest = t;
			}
		}
		if (closest != null)
		{
			CenterOn(closest);
		}
	}

	public void CenterOn(Transform target)
	{
		var scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (scrollView == null || target == null)
		{
			return;
		}
		var panel = scrollView.GetComponent<UIPanel>();
		float x = panel.transform.InverseTransformPoint(target.position).x;
		scrollView.MoveRelative(new Vector3(panel.finalClipRegion.x - x, 0f, 0f));
		var go = target.gameObject;
		if (centeredObject != go)
		{
			centeredObject = go;
			go.SendMessage("OnCenter", SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			go.SendMessage("OnCenterAgain", SendMessageOptions.DontRequireReceiver);
		}
	}
}
