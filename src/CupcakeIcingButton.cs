/*
 * Shows its child sprite only while the button is held. The sprite is hidden at Start, and OnPress
 * shows or hides it to match the press state.
 */
using UnityEngine;

public class CupcakeIcingButton : MonoBehaviour {

    UISprite buttonSprite;

	// Use this for initialization
	void Start () {
        buttonSprite = GetComponentInChildren<UISprite>();
        buttonSprite.gameObject.SetActive(false);
	}

    void OnPress(bool pressed)
    {
        Debug.Log("Pressed colour button");
        buttonSprite.gameObject.SetActive(pressed);
    }
}
