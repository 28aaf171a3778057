/*
 * On click, tells the assigned FingerPainting to switch to this button's picture id.
 */
using UnityEngine;

public class SetFingerPaintingPicture : MonoBehaviour
{
	public ColouringManager.PictureId pictureId;

	public FingerPainting fingerPainting;

	void OnClick()
	{
		fingerPainting.OnSelectPicture( pictureId );
	}

}
