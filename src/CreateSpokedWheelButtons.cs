using UnityEngine;
using System;

/// <summary>
/// Spreads buttons evenly round a wheel, as stickers or patterns depending on typeToCreate.
/// </summary>
public class CreateSpokedWheelButtons : MonoBehaviour
{
    public enum TypeToCreate
    {
        Stickers,
        Patterns,
    }
    public string[] spriteNames;
    public Texture2D[] patternTextures;
    public AudioClip[] audioClips;
    public string[] patternNames;
    public GameObject basePatternButton;
    public AudioClip zeeAudioClip; // we assign zeeAudio and zedAudio to this so that we'll be able to detect if it needs replacing (this will also work in other languages as a default too...)
    public AudioClip zedAudioClip;
    public UIAtlas overrideAtlas;
    public bool hackReverseTheDataAtRuntimeStupid; // I can't edit the prefab color override because of the patch merges so this is an alternative
    public TypeToCreate typeToCreate;

    /// <summary>
    /// True only for English with a CA, GB, AU or NZ locale; an empty or missing key gives false.
    /// </summary>
    public static bool CountrySaysZedProperlyNotZee()
    {
        string sLanguage = PlayerPrefs.GetString("YourLanguageKey");
        string sLocale = PlayerPrefs.GetString("YourLocaleKey");
        if (sLanguage == "en")
        {
            if (sLocale == "CA" || sLocale == "GB" || sLocale == "AU" || sLocale == "NZ")
            {
                return true;
            }
        }
        return false;
    }
    void Awake()
    {
        // Every per-button array is reversed together, so each button keeps its own sprite, texture,
        // pattern name and audio.
        if (hackReverseTheDataAtRuntimeStupid)
        {
            Array.Reverse(spriteNames);
            Array.Reverse(patternTextures);
            Array.Reverse(patternNames);
            Array.Reverse(audioClips);
        }

        for (int index = 0; index < spriteNames.Length; index++)
        {
            // Buttons sit evenly round the circle; for example 8 sprites gives 45 degrees apart,
            // turning anticlockwise.
            float spacing = 360f / spriteNames.Length;
            GameObject buttonSpawn = NGUITools.AddChild(gameObject, basePatternButton);
            buttonSpawn.name = "Button" + index.ToString("000");
            buttonSpawn.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, spacing * index));
            buttonSpawn.transform.localPosition += Vector3.forward * -270;

            UISprite sprite = buttonSpawn.transform.Find("ObjectButton/ObjectSprite").GetComponent<UISprite>();
           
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
            }
            UIToggle toggle = buttonSpawn.GetComponentInChildren<UIToggle>();
            buttonSpawn.GetComponentInChildren<UIPlaySound>().audioClip = audioClips[index];
            // The zed clip is used only where it is set, the clip matches the zee clip and the
            // locale calls for zed.
            if (zedAudioClip && audioClips[index] == zeeAudioClip && CountrySaysZedProperlyNotZee())
            {
                buttonSpawn.GetComponentInChildren<UIPlaySound>().audioClip = zedAudioClip;
            }
        }
        // The wheel starts hidden once its buttons are built.
        gameObject.SetActive( false );
    }
}
