/*
 * Stained-glass brush button: SetStainedGlassType stores a texture, colour and mode, then OnClick
 * writes them into the ButtonSetBrushSize brush.
 */
using UnityEngine;

public class SetStainedGlass : MonoBehaviour {

	private Texture glassTexture;
	private bool isMultiColour;
	private Color colour;
	
	public ButtonSetBrushSize brush;

	/// <summary>
	/// Must run before OnClick, since it sets brush from this GameObject, replacing any Inspector
	/// value.
	/// </summary>
	public void SetStainedGlassType( Texture pattern, Color newColour, bool isMulti )
	{
		isMultiColour = isMulti;
		glassTexture = pattern;
		colour = newColour;

		brush = GetComponent<ButtonSetBrushSize>();
	}

	void OnClick()
	{

		// Multi-colour glass fixes the brush colour without overlay blending; single-colour glass
		// leaves the colour changeable and blends it over the pattern.
		if( isMultiColour ){

			brush.Brush.brushColour = colour;
			brush.Brush.brushColourIsFixed = true;
			brush.Brush.overlayBlend = false;
			brush.Brush.patternTexture = glassTexture;

		}else{

			brush.Brush.brushColourIsFixed = false;
			brush.Brush.overlayBlend = true;
			brush.Brush.patternTexture = glassTexture;
			brush.Brush.brushColour = colour;

		}

	}
}
