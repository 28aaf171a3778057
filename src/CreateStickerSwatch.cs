/*
 * Builds one sticker button per sprite name under this grid. Each button's SelectPatternButton is
 * switched to brush override with the sticker texture at the same index, and the button also gets
 * its sprite, optional atlas and click sound.
 */
using UnityEngine;

public class CreateStickerSwatch : MonoBehaviour {

    public string[] spriteNames;
    public Texture2D[] stickerTextures;
    public AudioClip[] audioClips;
    public GameObject baseStickerButton;
    public UIAtlas overrideAtlas;

    void Awake()
    {
        for(int i = 0; i < spriteNames.Length; i++)
        {
            GameObject buttonSpawn = NGUITools.AddChild(gameObject, baseStickerButton);
            buttonSpawn.name = "Button" + i.ToString("000");

            // The prefab must contain ObjectButton/ObjectSprite. Otherwise Find returns null and
            // GetComponent throws.
            UISprite sprite = buttonSpawn.transform.Find("ObjectButton/ObjectSprite").GetComponent<UISprite>();

            if (overrideAtlas != null)
                sprite.atlas = overrideAtlas;

            sprite.spriteName = spriteNames[i];
			SelectPatternButton selectPatternButton = buttonSpawn.GetComponentInChildren<SelectPatternButton>();
			selectPatternButton.overrideBrush = true;
			selectPatternButton.brush = stickerTextures[i];
			UIToggle toggle = buttonSpawn.GetComponentInChildren<UIToggle>();
			buttonSpawn.GetComponentInChildren<UIPlaySound>().audioClip = audioClips[i];
        }

        GetComponent<UIGrid>().Reposition();
    }
}
