/*
 * Arranges one pencil button per colour evenly around a wheel. Each button is rotated about z and
 * pushed 270 units back along local z, and takes its tinted sprite, opaque brush colour and click
 * sound from the arrays at the same index. The selected-highlight sprite is swapped in only
 * outside the two MMCH scenes and SceneId.NONE.
 */
using UnityEngine;

public class CreateWheelColourButtons : MonoBehaviour
{
    public string[] spriteNames;
    public string[] spriteNamesSelected;
    public Color[] colors;
    public AudioClip[] audioClips;
    public GameObject basePencilButton;

    void Awake()
    {
        for (int index = 0; index < colors.Length; index++)
        {
            float spacing = 360f / colors.Length;
            GameObject buttonSpawn = NGUITools.AddChild(gameObject, basePencilButton);
            buttonSpawn.name = "Button" + index.ToString("000");
            // The spacing is 360 divided by the colour count, so 8 colours sit 45 degrees apart,
            // with the angle growing more negative as the index rises.
            buttonSpawn.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -spacing * index));
            buttonSpawn.transform.localPosition += Vector3.forward * -270;
            
            var tintedPencil = buttonSpawn.transform.Find("PencilButtonPrefab/TintedPencilSprite").GetComponent<UISprite>();
            tintedPencil.spriteName = spriteNames[index];

            // If the scene changes, ensure that the buttons still highlight correctly
            if (TypedSingleton<SceneManager>.Instance.currentlySelectedScene != SceneManager.SceneId.MMCHGarden &&
                TypedSingleton<SceneManager>.Instance.currentlySelectedScene != SceneManager.SceneId.MMCHKitchen &&
                TypedSingleton<SceneManager>.Instance.currentlySelectedScene != SceneManager.SceneId.NONE)
            {
                var colourHighlight = buttonSpawn.transform.Find("PencilButtonPrefab/ColourHighlight").GetComponent<UISprite>();
                colourHighlight.spriteName = spriteNamesSelected[index];
            }

            
            Color c = colors[index];
            // Alpha is forced to 1, so untintedColour is opaque whatever alpha the inspector
            // colour has.
            c.a = 1;
            buttonSpawn.GetComponentInChildren<PencilButtonSetBrushColour>().untintedColour = c;
            UIToggle toggle = buttonSpawn.GetComponentInChildren<UIToggle>();
            buttonSpawn.GetComponentInChildren<UIPlaySound>().audioClip = audioClips[index];
        }
    }
}
