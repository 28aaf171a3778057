/*
 * Sets the brush colour from a pencil button and keeps its toggle in step. A click takes the
 * tinted child sprite's colour, or untintedColour when tinting is off. It writes that colour to
 * every active brush-size button's brush and to the painting's current colour. After each enable,
 * the first Update turns the toggle on only when the active brush tool's colour equals
 * untintedColour.
 */
using UnityEngine;

public class PencilButtonSetBrushColour : MonoBehaviour {

    public bool tintSprite = true;
    public bool moveOnActivate = true;
    public Color32 untintedColour = Color.white;
    public Color baseTintColor;
    private bool isInitialUpdate = false;

    private const string tintSpriteName = "TintedPencilSprite";

    private void OnClick() {
		
		Color32 newColour = untintedColour;
		
		if(tintSprite) {
			Transform childTintSprite = transform.Find(tintSpriteName);
			UISprite kidSprite = childTintSprite.GetComponent<UISprite>();
			newColour = kidSprite.color;
		}
            
        foreach(var button in NGUITools.FindActive<ButtonSetBrushSize>()) {
			button.Brush.brushColour = newColour;
            FingerPainting.instance.currentActiveColour = newColour;
        }
		
    }

    public void SetTintColour(Color newColour) {
        baseTintColor = newColour;

        Transform childTintSprite = transform.Find(tintSpriteName);
        UISprite kidSprite = childTintSprite.GetComponent<UISprite>();
        kidSprite.color = newColour;
    }

    /// <summary>
    /// Set on every enable, so the toggle sync runs once, on the next Update.
    /// </summary>
    void OnEnable() {
        isInitialUpdate = true;
    }

    void Update() {
        if(isInitialUpdate)
        {
            ButtonSetBrushSize tool = ButtonSetBrushSize.GetActiveBrushTool();
            if(tool)
            {
                UIToggle myToggle = gameObject.GetComponent<UIToggle>();
                
                myToggle.value = tool.Brush.brushColour == untintedColour;
            }
            isInitialUpdate = false;
        }
    }
}
