/*
 * Opens the painting panel on the active picture. If ColouringManager has no entry for that
 * picture, the click is ignored. Otherwise the picture's audio clip plays, the panel's
 * FingerPainting selects it, and the base menu switch runs.
 */
using UnityEngine;

public class NGUISwitchMenuPaintCharacter : NGUISwitchMenu {
	public ColouringManager.PictureId pictureToPaint;
	public GameObject paintingPanel;

	ColouringManager.PictureId activePicture;

	// The picture set on the component opens until SetActivePicture chooses another.
	void Awake() {
		activePicture = pictureToPaint;
	}

	public void SetActivePicture(ColouringManager.PictureId pictureId) {
		activePicture = pictureId;
	}

	public override void OnClick () {
		
		if (!TypedSingleton<ColouringManager>.Instance.ContainsKey(activePicture)) {
			return;
		}
		AudioClip clip = TypedSingleton<ColouringManager>.Instance.GetPictureAudioClip(activePicture);
		NGUITools.PlayDialog(clip);

		paintingPanel.gameObject.GetComponent<FingerPainting>().OnSelectPicture(activePicture);
		 
		base.OnClick();
	}
}
