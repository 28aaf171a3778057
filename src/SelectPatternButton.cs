using UnityEngine;

/// <summary>
/// Toggles one pattern, brush texture or full set of tool values on the active brush when clicked.
/// Each override flag is applied on its own, so one button can change any mix of the three.
/// </summary>
public class SelectPatternButton : MonoBehaviour {

	public bool overridePattern;	 						// Should we change the pattern from what
															// the brush is currently set to?
	private Texture2D pattern;								// Pattern to use for button
	public string patternName;

	public bool overrideBrush;								// Replace the ACTUAL brush texture
	public Texture2D brush;

	public bool overrideAllToolSettings;					// Should we override everything with this?
	public FingerPainting.Brush toolValues;

	private bool isInitialUpdate;						    // Careful with this, see below.

	#region UnityMessages
	void OnClick()
	{

		// Store app priate full path to patterns
		if( overridePattern ){

			string pat 			  = "";

			if(  SceneManager.Instance.currentlySelectedScene == SceneManager.SceneId.MMCHGarden 
			  || SceneManager.Instance.currentlySelectedScene == SceneManager.SceneId.MMCHKitchen
			  || SceneManager.Instance.currentlySelectedScene == SceneManager.SceneId.DocShow)

			{
				pat 			  = Application.streamingAssetsPath 		+ "/MickeyPatterns/" + patternName + ".jpg";
			}

			if(  SceneManager.Instance.currentlySelectedScene == SceneManager.SceneId.DocER
			  || SceneManager.Instance.currentlySelectedScene == SceneManager.SceneId.DocWR)

			{
				pat 			  = Application.streamingAssetsPath 		+ "/DocPatterns/" + patternName + ".jpg";
			}

			if(  SceneManager.Instance.currentlySelectedScene == SceneManager.SceneId.SofiaBedroom
			  || SceneManager.Instance.currentlySelectedScene == SceneManager.SceneId.SofiaLab )

			{
				pat 			  = Application.streamingAssetsPath 		+ "/SofiaPatterns/" + patternName + ".jpg";
			}

			// Clear the pattern of all other buttons
			foreach( SelectPatternButton s in NGUITools.FindActive<SelectPatternButton>() ){

				if( s != this ){
					s.pattern = null;
				}

			}

			// Only reload the texture if we absolutely need to
			if (pattern == null)
			{
				Debug.Log("Loading pattern: " + pat);
				// The 2x2 size is only a placeholder, because LoadImage resizes the texture to the
				// decoded image.
				pattern = new Texture2D(2, 2);
				// The bytes come from the asset named patternName, not from the streaming-assets
				// path logged above.
				pattern.LoadImage((ColouringManager.GetAsset(patternName) as TextAsset).bytes);
			}
			
		}

		// Get the currently active brush tool. This
		// can always be assumed to exist, otherwise
		// we wouldn't be in the ColorAndPlay scene.
		ButtonSetBrushSize brush;
		// This result is used without a null check, so a click with no active brush tool throws.
		brush = ButtonSetBrushSize.GetActiveBrushTool();

		// This runs before the pattern step, so a pattern override still applies on top of the
		// copied tool values.
		if( overrideAllToolSettings ){
			brush.Brush = toolValues;
		}

		if( overridePattern ){
			// Delete the old texture so we don't get a 100MB leakage...
			if( brush.Brush.patternTexture != pattern ){
				Destroy( brush.Brush.patternTexture );
			}

			brush.Brush.patternTexture = pattern;
		}

		if( overrideBrush ){

			brush.Brush.brushTextures = new Texture[]{this.brush};

		}

	}

	/// <summary>
	/// Sets a flag so Update syncs the toggle one frame later, once the UIToggle can be read.
	/// </summary>
	void OnEnable()
	{
		// The very first time OnEnable is called, GetComponent<UIToggle>() will
		// return NULL. Since the button is the Pattern button in the most important
		// scenes, we need to pay attention to that. 

		isInitialUpdate = true;
	}

	void OnDestroy()
	{
		if( pattern != null ){
			Destroy(pattern);
		}
	}

	void Update()
	{

		// Black magic on edge instantiation, but hopefully works

		if( isInitialUpdate == true ){

			ButtonSetBrushSize activeBrush = ButtonSetBrushSize.GetActiveBrushTool();

			UIToggle buttonToggle = this.GetComponent<UIToggle>();

			// If there is no active brush, the toggle is left unchanged and the flag is still
			// cleared, so there is no retry.
			if( activeBrush ){

				if( overridePattern == true ){
					buttonToggle.value = (activeBrush.Brush.patternTexture == pattern);
				}
				
				// When both overrides are set, this check runs last and decides the toggle state.
				if( overrideBrush == true ){
					buttonToggle.value = (activeBrush.Brush.brushTextures[0] == brush);
				}

			}

			isInitialUpdate = false;
		}

	}

	#endregion
}
