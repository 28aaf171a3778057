using UnityEngine;

public class PaintingSelectButtonOld : MonoBehaviour {

	public ColouringManager.PictureId pictureId;
	public FingerPainting fingerPainting;

	ColouringManager colouringManager;
	UITexture myUITexture;

	// Use this for initialization
	void Start () {
		colouringManager = ColouringManager.Instance;

		// The material gets a new instance per button so each thumbnail can show its own coloured
		// and line textures.
		Texture2D linesTex = colouringManager.GetColouringLineTexture(pictureId);
		myUITexture = GetComponentInChildren<UITexture>();
		Shader transparentShader = Shader.Find("FingerPainting/TransparentUnlitColouringOverlay");
		myUITexture.material = new Material(transparentShader);
		myUITexture.material.mainTexture = colouringManager.GetColouredTexture(pictureId);
		
		myUITexture.material.SetTexture("_LinesTex", linesTex);		
	}
	
	// Update is called once per frame
	void Update () {
		//just update each frame for now, there's other stuff that could be teased out to make the updates smaller
		myUITexture.material.mainTexture = colouringManager.GetColouredTexture(pictureId);
	}
	
	void OnClick()
	{
		fingerPainting.OnSelectPicture(pictureId);
	}
}
