/*
 * On each enable of the painting screen, logs a page view and plays the first tool-selection
 * dialogue, but only for the Doc picture and only while it has no coloured texture yet.
 */
using UnityEngine;

public class PaintingScreenExtraDialogue : MonoBehaviour {
    public FingerPainting fingerPainting;
    public AudioClip firstMickeySelectToolClip;

	void OnEnable () {
        if (fingerPainting.pictureId == ColouringManager.PictureId.Doc && 
            ColouringManager.Instance.GetColouredTexture(fingerPainting.pictureId) == null)
        {
            NGUITools.PlayDialog(firstMickeySelectToolClip);
        }

        Analytics.DMOAnalyticsPageView("painting_screen");
	}
}
