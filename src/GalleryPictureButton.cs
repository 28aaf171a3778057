/*
 * Shows one colouring picture as a clickable button. Setting pictureId, or re-enabling the object,
 * raises a dirty flag. The next Update then rebuilds the top-layer material from the
 * ColouringManager's textures and sets the label to the picture's name. A click passes the current
 * id to fingerPainting.
 */
using UnityEngine;

public class GalleryPictureButton : MonoBehaviour 
{
	public ColouringManager.PictureId _pictureId;
    public ColouringManager.PictureId pictureId {
        get { return _pictureId; }
        // The material rebuild is deferred to the next Update rather than done here, so setting
        // the id several times in one frame rebuilds only once.
        set { _pictureId = value; pictureIdIsDirty = true; }
    }

    public FingerPainting fingerPainting;
    public Texture2D paperTexture;

    private ColouringManager colouringManager;
    
    UITexture myUITexture;
    private bool pictureIdIsDirty = true;

    private void OnEnable()
    {
        // Fetch out picture id again, if required
        pictureIdIsDirty = true;
    }

	private void UpdateState()
	{
        colouringManager = TypedSingleton<ColouringManager>.Instance;
        Texture2D colouringLinesTexture = colouringManager.GetColouringLineTexture(pictureId);

        myUITexture = transform.Find("TopLayerTexture").GetComponentInChildren<UITexture>();
        Shader colouringDiffuseShader = Shader.Find("FingerPainting/TransparentUnlitColouringOverlay");
        // Creates a new Material on every rebuild, so each button gets its own material instead of
        // sharing one.
        myUITexture.material = new Material(colouringDiffuseShader);


        Texture2D alphaLinesTexture = null;

        // Get the desired colouring painting texture
        myUITexture.material.mainTexture = colouringManager.GetColouredTexture(pictureId);

        myUITexture.material.SetTexture("_LinesTex", colouringLinesTexture);
        myUITexture.material.SetTexture("_PaperTex", paperTexture);
        myUITexture.material.SetTexture("_PreDrawnTex", alphaLinesTexture);

        UILabel label = GetComponentInChildren<UILabel>();
        label.text = colouringManager.GetPictureName(pictureId);

		// Clearing the flag stops Update from rebuilding again until the id changes or the
		// component is re-enabled.
		pictureIdIsDirty = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (pictureIdIsDirty) {
			UpdateState();		
		}
	}

	void OnClick()
	{
		fingerPainting.OnSelectPicture(pictureId);
	}

}
