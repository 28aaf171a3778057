/*
 * Arranges one stained-glass pencil button per colour around a wheel, at the same angles and depth
 * as the plain colour wheel, and always applies the selected-highlight sprite. A white entry sends
 * the coloured texture with true to SetStainedGlass; any other colour sends the greyscale texture
 * with false. Both cases also pass the opaque colour.
 */
using UnityEngine;

public class CreateWheelColourButtonsStainedGlass : MonoBehaviour {
    public string[] spriteNames;
    public string[] spriteNamesSelected;
    public Color[] colors;
    public AudioClip[] audioClips;
    public Texture stainedGlassColoured;
    public Texture stainedGlassGreyscale;
    public GameObject basePencilButton;

    // Use this for initialization
    void Awake()
    {

        for (int index = 0; index < colors.Length; index++)
        {
            float spacing = 360f / colors.Length;
            GameObject buttonSpawn = NGUITools.AddChild(gameObject, basePencilButton);
            buttonSpawn.name = "Button" + index.ToString("000");
            buttonSpawn.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -spacing * index));
            buttonSpawn.transform.localPosition += Vector3.forward * -270;
            
            var tintedPencil = buttonSpawn.transform.Find("PencilButtonPrefab/TintedPencilSprite").GetComponent<UISprite>();
            tintedPencil.spriteName = spriteNames[index];

            var colourHighlight = buttonSpawn.transform.Find("PencilButtonPrefab/ColourHighlight").GetComponent<UISprite>();
            colourHighlight.spriteName = spriteNamesSelected[index];
            
            Color c = colors[index];
            c.a = 1;
            // The test uses the original colour, before alpha is forced. An entry of (1,1,1,0.5)
            // fails it and takes the greyscale branch, even though c is opaque white.
            if (colors[index] == Color.white)
            {
                buttonSpawn.GetComponentInChildren<SetStainedGlass>().SetStainedGlassType(stainedGlassColoured, c, true);
            }
            else
            {
                buttonSpawn.GetComponentInChildren<SetStainedGlass>().SetStainedGlassType(stainedGlassGreyscale, c, false);
            }

            UIToggle toggle = buttonSpawn.GetComponentInChildren<UIToggle>();
            buttonSpawn.GetComponentInChildren<UIPlaySound>().audioClip = audioClips[index];

        }
    }
}
