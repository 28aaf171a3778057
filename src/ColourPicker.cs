/*
 * Samples a colour from this object's texture while the left mouse button is held over it, and
 * makes any fully opaque sample the active colour on FingerPainting.instance. Releasing after such
 * a hit pushes that colour to every active ButtonSetBrushSize brush, adds it as a new swatch, and
 * hides the picker.
 */
using UnityEngine;

public class ColourPicker : MonoBehaviour 
{
    public CreateColourSwatch colourSwatch;
    public Camera uiCam;

    Collider collider;
    bool selected;

    void OnEnable()
    {
        collider = gameObject.GetComponent<Collider>();
        // Reset on each enable, because the picker deactivates itself after a pick.
        selected = false;
    }

	void Update () 
    {
        if (Input.GetMouseButton(0))
        {
            Ray screenPointRay = uiCam.ScreenPointToRay(Input.mousePosition);
            RaycastHit raycast;
            if (Physics.Raycast(screenPointRay, out raycast, 100f) &&
                raycast.collider == collider)
            {
                selected = true;
                Texture2D tex = gameObject.GetComponent<Renderer>().sharedMaterial.GetTexture("_MainTex") as Texture2D;
                // The hit UV is scaled to texel indices and truncated. For example, u = 0.5 on a
                // 256-wide texture reads column 128.
                Color pixel = tex.GetPixel((int)(raycast.textureCoord.x * tex.width),
                                           (int)(raycast.textureCoord.y * tex.height));
                if (pixel.a == 1)
                {
                    FingerPainting.instance.currentActiveColour = pixel;
                }
            }
        }

        if(Input.GetMouseButtonUp(0) && selected)
        {
            foreach (ButtonSetBrushSize brushSizeButton in NGUITools.FindActive<ButtonSetBrushSize>())
            {
                brushSizeButton.Brush.brushColour = FingerPainting.instance.currentActiveColour;
            }
            colourSwatch.NewColour(FingerPainting.instance.currentActiveColour);
            gameObject.SetActive(false);
        }
	}
}
