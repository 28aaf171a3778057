/*
 * Does the same as the exam-room variant, but reads the tapped object from SofiaCamera. With no
 * tapped object, or an unknown picture, it returns early. Otherwise it plays the clip, selects the
 * picture on the painting panel, reports "<picture>_directstart" and switches menus.
 */
using UnityEngine;

/// <summary>
/// Opens the picture name contained in OtherColoringObject.
/// </summary>
public class NGUISwitchMenuPaintThisObjectSofia : NGUISwitchMenu {
	public ColouringManager.PictureId pictureToPaint;
	public GameObject paintingPanel;
	public override void OnClick () {
		
		if (!SofiaCamera.instance.CurrentTappedObject) {
			return;
		}
		ColouringManager.PictureId pictureChosen = SofiaCamera.instance.CurrentTappedObject.pictureId;
		if (!TypedSingleton<ColouringManager>.Instance.ContainsKey(pictureChosen)) {
			return;
		}
		AudioClip clip = TypedSingleton<ColouringManager>.Instance.GetPictureAudioClip(pictureChosen);
		NGUITools.PlayDialog(clip);
		
		// The inspector value is replaced with the tapped picture on each click that passes both
		// checks.
		pictureToPaint = SofiaCamera.instance.CurrentTappedObject.pictureId;
		paintingPanel.gameObject.GetComponent<FingerPainting>().OnSelectPicture(pictureToPaint);
		
		Analytics.DMOAnalyticsGameAction("objects", pictureChosen.ToString().ToLower()+"_directstart", string.Empty, string.Empty);
		
		base.OnClick();
	}
	
}
