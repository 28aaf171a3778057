using UnityEngine;
using System;

/// <summary>
/// Wheel of sticker, pattern or snowman buttons; from a set index onward the buttons become
/// patterns.
/// </summary>
public class CreateWheelPatternButtons : MonoBehaviour
{
    public enum TypeToCreate
    {
        Stickers,
        Patterns,
        SnowmanStickers,
    }
    public UIAtlas overrideAtlas;
    public string[] spriteNames;
    public Texture2D[] patternTextures;
    public string[] patternNames;
    public AudioClip[] audioClips;
    public GameObject basePatternButton;
    public GameObject baseButtonForSecondTypeOfButtonWhichReallyArePatterns;
    public bool hackReverseTheDataAtRuntimeStupid; // I can't edit the prefab color override because of the patch merges so this is an alternative
    
	public TypeToCreate typeToCreate;
    public bool overrideAllToolValuesSoToolsCanBeMixed = false;
    public ButtonSetBrushSize stickerToolValues;
    public ButtonSetBrushSize patternToolValues;

    // This is pretty hacky, but we just have this value to switch type to pattern from sticker, this works for this case but probably wont work
    // if you try and mix in sticker patterns in an additional model situation (which we dont do because it breaks our assuptions about paint class)
    public int buttonsChangeToPatternsAtIndex = 99999;

    void Start()
    {
        // patternNames is reversed with the other arrays, so they still pair by position.
        if (hackReverseTheDataAtRuntimeStupid)
        {
            Array.Reverse(spriteNames);
            Array.Reverse(patternTextures);
            Array.Reverse(patternNames);
            Array.Reverse(audioClips);
        }

        for (int index = 0; index < spriteNames.Length; index++)
        {
            // From this index on, the button prefab and the type are switched for every remaining
            // button; the large default keeps every button in its first type.
            if (index >= buttonsChangeToPatternsAtIndex)
            {
                basePatternButton = baseButtonForSecondTypeOfButtonWhichReallyArePatterns;
                typeToCreate = TypeToCreate.Patterns;
            }

            float spacing = 360f / spriteNames.Length;
            GameObject buttonSpawn = NGUITools.AddChild(gameObject, basePatternButton);
            buttonSpawn.name = "Button" + index.ToString("000");
            // Positive angles place buttons anticlockwise; for example 6 sprites gives 60 degrees
            // apart.
            buttonSpawn.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, spacing * index));
            buttonSpawn.transform.localPosition += Vector3.forward * -270;

            UISprite sprite = buttonSpawn.transform.Find("OffsetToEdge/ObjectButton/ObjectSprite").GetComponent<UISprite>();

            if (overrideAtlas != null)
				sprite.atlas = overrideAtlas;
			
			sprite.spriteName = spriteNames[index];
            SelectPatternButton selectPatternButton = buttonSpawn.GetComponentInChildren<SelectPatternButton>();
            switch (typeToCreate)
            {
                case TypeToCreate.Stickers:
                    {
                        selectPatternButton.overrideBrush = true;
                        selectPatternButton.brush = patternTextures[index];
                        break;
                    }
                case TypeToCreate.Patterns:
                    {
                        selectPatternButton.overridePattern = true;
                        selectPatternButton.patternName = patternNames[index];
                        break;
                    }
                case TypeToCreate.SnowmanStickers:
                    {
                        // Sticker ids are offset by one, so index 0 maps to id value 1.
                        buttonSpawn.GetComponentInChildren<SpawnSnowmanStickerButton>().geometryStickerId = (GeometrySticker.GeometryStickerId)(index + 1);
                        break;
                    }
            }

            UIToggle toggle = buttonSpawn.GetComponentInChildren<UIToggle>();
            
            buttonSpawn.GetComponentInChildren<UIPlaySound>().audioClip = audioClips[index];

            if(overrideAllToolValuesSoToolsCanBeMixed)
            {
                selectPatternButton.overrideAllToolSettings = true;
                // Each button takes the brush values of its own type, so stickers and patterns can
                // appear on one wheel.
                selectPatternButton.toolValues = typeToCreate == TypeToCreate.Patterns ? patternToolValues.Brush : stickerToolValues.Brush;
            }
        }
    }
}
