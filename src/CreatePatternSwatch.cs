/*
 * Builds one pattern button per sprite name as children of this grid. Each button's sprite,
 * optional atlas, pattern name and click sound are taken from the arrays at the same index. The
 * grid is repositioned once, after every button has been added.
 */
using UnityEngine;

public class CreatePatternSwatch : MonoBehaviour
{
    public string[] spriteNames;
    public Texture2D[] patternTextures;
    public AudioClip[] audioClips;
    public string[] patternNames;
    public GameObject basePatternButton;
    public UIAtlas overrideAtlas;

    void Awake()
    {
        // spriteNames sets the count, so patternNames and audioClips need at least as many
        // entries, or indexing throws IndexOutOfRangeException.
        for (int index = 0; index < spriteNames.Length; index++)
        {
            GameObject buttonSpawn = NGUITools.AddChild(gameObject, basePatternButton);
            // Names are zero-padded to three digits; for example, index 7 gives Button007.
            buttonSpawn.name = "Button" + index.ToString("000");

            UISprite sprite = buttonSpawn.transform.Find("ObjectButton/ObjectSprite").GetComponent<UISprite>();
           
            if (overrideAtlas != null)
                sprite.atlas = overrideAtlas;

            sprite.spriteName = spriteNames[index];
            SelectPatternButton selectPatternButton = buttonSpawn.GetComponentInChildren<SelectPatternButton>();
            selectPatternButton.overridePattern = true;
            selectPatternButton.patternName = patternNames[index];
            UIToggle toggle = buttonSpawn.GetComponentInChildren<UIToggle>();
            buttonSpawn.GetComponentInChildren<UIPlaySound>().audioClip = audioClips[index];
        }

        GetComponent<UIGrid>().Reposition();
    }
}
