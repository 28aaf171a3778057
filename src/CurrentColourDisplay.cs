using UnityEngine;

public class CurrentColourDisplay : MonoBehaviour {
    UISprite sprite;
    ButtonSetBrushSize b;
    // Use this for initialization
    void Start () {
        sprite = GetComponent<UISprite>();
	}
	
	// Update is called once per frame
	void Update () {
        // Read every frame so the swatch follows the painting colour without an event.
        sprite.color = FingerPainting.instance.currentActiveColour;
	}
}
