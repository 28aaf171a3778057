// Stand-in for NGUI's UIGrid and UITable, on their base UIWidgetContainer (an outside library, not
// served by any registry): they lay out their active children in order, from the top left, when
// they start, when Reposition is called and on the Update after repositionNow is set.
using System.Collections.Generic;
using UnityEngine;

// NGUI's common base of the grid and the table.
public abstract class UIWidgetContainer : MonoBehaviour
{
	public bool repositionNow;

	internal static List<Transform> ActiveChildren(Transform parent)
	{
		var children = new List<Transform>();
		foreach (Transform t in parent)
		{
			if (t.gameObject.activeSelf)
			{
				children.Add(t);
			}
		}
		return children;
	}

	void Start()
	{
		Reposition();
	}

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public abstract void Reposition();
}

public class UIGrid : UIWidgetContainer
{
	public enum Arrangement
	{
		Horizontal,
		Vertical
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	// Cells in a row (or a column, when vertical) before the next one starts; 0 for no limit.
	public int maxPerLine;

	// Puts the children in cells of cellWidth by cellHeight, the first at the origin, rows going down.
	public override void Reposition()
	{
		int x = 0;
		int y = 0;
		foreach (var t in ActiveChildren(transform))
		{
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, z)
				: new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				y++;
			}
		}
	}
}

public class UITable : UIWidgetContainer
{
	// Cells in a row before the next row starts; 0 puts them all in one row.
	public int columns;
	// Space kept on each side of every cell.
	public Vector2 padding = Vector2.zero;

	// Each column is as wide as its widest child and each row as tall as its tallest (by their
	// widgets' bounds); each child's top left goes to its cell's top left, inside the padding.
	public override void Reposition()
	{
		var children = ActiveChildren(transform);
		int cols = columns > 0 ? columns : System.Math.Max(1, children.Count);
		var bounds = new Bounds[children.Count];
		var widths = new float[cols];
		var heights = new float[(children.Count + cols - 1) / cols];
		for (int i = 0; i < children.Count; i++)
		{
			var t = children[i];
			var b = NGUIMath.CalculateRelativeWidgetBounds(t, false);
			b.SetMinMax(Vector3.Scale(b.min, t.localScale), Vector3.Scale(b.max, t.localScale));
			bounds[i] = b;
			widths[i % cols] = Mathf.Max(widths[i % cols], b.size.x);
			heights[i / cols] = Mathf.Max(heights[i / cols], b.size.y);
		}
		float x = 0f;
		float y = 0f;
		for (int i = 0; i < children.Count; i++)
		{
			var t = children[i];
			var b = bounds[i];
			t.localPosition = new Vector3(x + padding.x - b.min.x, y - padding.y - b.max.y, t.localPosition.z);
			x += widths[i % cols] + padding.x * 2f;
			if ((i + 1) % cols == 0)
			{
				x = 0f;
				y -= heights[i / cols] + padding.y * 2f;
			}
		}
	}
}
