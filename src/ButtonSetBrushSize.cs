using UnityEngine;

/// <summary>
/// A painting tool's toggle in the tool tray. It owns the tool's brush; the toggled tool is the
/// one FingerPainting paints with. A proxy (a copy of the button in the endless tray) stands for
/// its real button: it shares the real button's brush and counts as the real one when toggled.
/// </summary>
public class ButtonSetBrushSize : MonoBehaviour
{
	[SerializeField]
	FingerPainting.Brush brush = new FingerPainting.Brush();

	ButtonSetBrushSize proxyFor;

	public FingerPainting.Brush Brush
	{
		get { return proxyFor != null ? proxyFor.Brush : brush; }
		set
		{
			if (proxyFor != null)
				proxyFor.Brush = value;
			else
				brush = value;
		}
	}

	/// <summary>
	/// The tool whose toggle is on, or null when none is.
	/// </summary>
	public static ButtonSetBrushSize GetActiveBrushTool()
	{
		foreach (ButtonSetBrushSize tool in NGUITools.FindActive<ButtonSetBrushSize>())
		{
			UIToggle toggle = tool.GetComponent<UIToggle>();
			if (toggle != null && toggle.value)
				return tool.proxyFor != null ? tool.proxyFor : tool;
		}
		return null;
	}

	public void SetIsProxyFor(ButtonSetBrushSize realButton)
	{
		proxyFor = realButton;
	}
}
