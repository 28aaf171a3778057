/*
 * A brush-option button that writes its settings into the active brush tool when clicked. Once
 * after each enable, it also sets its UIToggle to show whether the active tool already uses its
 * pattern or brush texture.
 */
using UnityEngine;

public class PatternButton : MonoBehaviour
{
	public bool overridePattern;
	Texture2D pattern;
	public string patternName;

	public bool overrideBrush;
	public Texture2D brush;

	public bool overrideAllToolSettings;
	public FingerPainting.Brush toolValues;

	bool isInitialUpdate;

	/// <summary>
	/// Applies this button's overrides to the active brush tool; the pattern is loaded lazily from
	/// Resources on first click, or when the toggle is first synced.
	/// </summary>
	void OnClick()
	{
		if(pattern == null)
		{
			pattern = Resources.Load("DocPatterns/" + patternName) as Texture2D;
		}
		ButtonSetBrushSize myButton = ButtonSetBrushSize.GetActiveBrushTool();
        if (overrideAllToolSettings)
        {
            // Brush is replaced first, so the pattern and brush overrides below land on top of
            // toolValues rather than being wiped by it.
            myButton.Brush = toolValues;
        }
        if (overridePattern)
        {
            myButton.Brush.patternTexture = pattern;
        }
        if (overrideBrush)
        {
            myButton.Brush.brushTextures = new Texture[] { brush };
        }
	}

	void OnEnable()
	{
		isInitialUpdate = true;
	}

	void Update()
	{
		// The sync runs only once per enable; if no active tool is found, the flag still clears
		// and the toggle keeps its value.
		if(isInitialUpdate)
		{
			ButtonSetBrushSize myButton = ButtonSetBrushSize.GetActiveBrushTool();
			UIToggle toggle = GetComponent<UIToggle>();
			if(myButton)
			{
				if(overridePattern)
				{
					if(pattern == null)
					{
						pattern = Resources.Load("DocPatterns/" + patternName) as Texture2D;
					}
					toggle.value = myButton.Brush.patternTexture == pattern;
				}
				// When both overrides are set, this brush comparison runs last and decides the
				// toggle value.
				if(overrideBrush)
				{
					toggle.value = myButton.Brush.brushTextures[0] == brush;
				}
			}
			isInitialUpdate = false;
		}
	}
}
