/*
 * Shows the target texture only while pressed, and a press marks both home-screen highlight and
 * intro as already pressed.
 */
using UnityEngine;

public class EnableTextureOnPress : MonoBehaviour {
	public string targetTexturePath;
	public UITexture target;

	void OnPress( bool isPressed ) {
        target.enabled = isPressed;
		if ( isPressed ) {
			MMCHHomeScreenHighlight.hasButtonAlreadyBeenPressed = true;
			MMCHHomeScreenIntro.hasButtonAlreadyBeenPressed = true;
		}
	}
}
