/*
 * Swaps textureToSwitch between normalSprite and pressedSprite. OnHover and OnPress both write one
 * flag, so the last event decides: a release while still hovering shows normalSprite.
 */
using UnityEngine;

public class TextureButtonSwitch : MonoBehaviour {

    public UITexture textureToSwitch;
    public Texture normalSprite;
    public Texture pressedSprite;
    bool isPressed = false;

    void UpdateImage()
    {
        if (isPressed)
        {
            textureToSwitch.mainTexture = pressedSprite;
        }
        else
        {
            textureToSwitch.mainTexture = normalSprite;
        }
    }
    void OnHover(bool isOver)
    {
        isPressed = isOver;
        UpdateImage();
    }
    void OnPress(bool pressed)
    {
        isPressed = pressed;
        UpdateImage();
    }
}
