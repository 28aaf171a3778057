/*
 * Handles a tap on the wand. Below full charge it plays an incomplete prompt; otherwise it plays
 * the wand sound, marks the painting as newly painted, and picks dialogue by picture. Character
 * pictures set static second-half flags that other code can read, and docPaintedNew records what
 * kind of picture was finished.
 */
using UnityEngine;

public class MagicWandSound : MonoBehaviour {

	public FingerPainting fingerPainting;

	public AudioClip[] audioClipMickey;
	public AudioClip[] audioClipMinnie;

	public AudioClip[] audioClipMickeyFirstTime;
	public AudioClip[] audioClipMinnieFirstTime;

	public static bool needSecondHalfMickeyClip = false;
	public static bool needSecondHalfMinnieClip = false;

	// completion Item Clips
	public AudioClip[] incompleteClipsMickey;
	public AudioClip[] incompleteClipsMinnie;

	public AudioClip[] completeClipsMickey;
	public AudioClip[] completeClipsMinnie;

	public AudioClip[] pumpkinClipsMickey;
	public AudioClip[] pumpkinClipsMinnie;

	bool isFirstTimePainting = false;

	public GameplayPanel gameplayPanel;

	public AudioClip wandActivateSFX;

	public static int docPaintedNew;

	void OnEnable()
	{
		// Counts as first time only for Doc, Mickey or Minnie pictures with no stored coloured
		// texture; it is recomputed on each enable, which also clears docPaintedNew.
		isFirstTimePainting = (fingerPainting.pictureId == ColouringManager.PictureId.Doc || fingerPainting.pictureId == ColouringManager.PictureId.Mickey || fingerPainting.pictureId == ColouringManager.PictureId.Minnie) && (TypedSingleton<ColouringManager>.Instance.GetColouredTexture(fingerPainting.pictureId) == null);
        docPaintedNew = 0;
	}

	void OnClick()
	{
		needSecondHalfMickeyClip = false;
        bool isClubhouse = true;
        // Defaults to the clubhouse clips when no SceneManager exists; only the garden scene
        // selects the Minnie clips.
        if (TypedSingleton<SceneManager>.Instance)
            isClubhouse = SceneManager.SceneId.MMCHGarden != TypedSingleton<SceneManager>.Instance.currentlySelectedScene;

		// Reads the progress bar from this same object, so both components must sit together.
		if (GetComponent<MagicWandProgressBar>().currentValue < 1f)
		{
			NGUITools.PlayDialogRandom(isClubhouse ? incompleteClipsMickey : incompleteClipsMinnie);
			return;
		}

		NGUITools.PlaySound(wandActivateSFX);
        FingerPainting.instance.SetIsNewlyPainted();

		// Seasonal Minnie variants play no clip here but still set the second-half flag; only the
		// base picture speaks now.
		if (fingerPainting.pictureId == ColouringManager.PictureId.Minnie || fingerPainting.pictureId == ColouringManager.PictureId.MinnieHalloween || fingerPainting.pictureId == ColouringManager.PictureId.MinnieWinter)
		{
			if (fingerPainting.pictureId == ColouringManager.PictureId.Minnie)
				NGUITools.PlayDialogRandom(isFirstTimePainting ? audioClipMinnieFirstTime : audioClipMinnie);

			needSecondHalfMinnieClip = true;
		}
		else if (fingerPainting.pictureId == ColouringManager.PictureId.Mickey || fingerPainting.pictureId == ColouringManager.PictureId.MickeyHalloween || fingerPainting.pictureId == ColouringManager.PictureId.MickeyWinter)
		{
			// A first-time Mickey painting plays the first-time clip and requests no second half.
			if (isFirstTimePainting)
			{
				NGUITools.PlayDialogRandom(audioClipMickeyFirstTime);
			}
			else
			{
				if (fingerPainting.pictureId == ColouringManager.PictureId.Mickey)
					NGUITools.PlayDialogRandom(audioClipMickey);

				needSecondHalfMickeyClip = true;
			}
		}
		else if (fingerPainting.pictureId == ColouringManager.PictureId.Doc)
		{
			if (isFirstTimePainting)
			{
				NGUITools.PlayDialogRandom(audioClipMickeyFirstTime);
			}
			else if (fingerPainting.pictureId == ColouringManager.PictureId.Doc)
			{
				needSecondHalfMickeyClip = true;
			}
            // docPaintedNew is 2 after Doc and 1 after any other non-character picture, and it
            // stays 0 after character pictures until the next enable.
            docPaintedNew = 2;
		}
		else
		{
            docPaintedNew = 1;
            // Carveable pictures get the pumpkin clips in place of the usual completion clips.
            if (TypedSingleton<ColouringManager>.Instance.GetColouringInfo(fingerPainting.pictureId).isCarveable)
            {
                NGUITools.PlayDialogRandom(isClubhouse ? pumpkinClipsMickey : pumpkinClipsMinnie);
            }
            else
            {
                NGUITools.PlayDialogRandom(isClubhouse ? completeClipsMickey : completeClipsMinnie);
            }
		}
	}
}
