/*
 * On click, stores its texture path as the nearest UserGallerySetup's current selection.
 */
using UnityEngine;

public class UserGalleryItem : MonoBehaviour {

	public string pathToTexture;
	
	void OnClick()
	{	GetComponentInParent<UserGallerySetup>().SetCurrentFile(pathToTexture);
	}
}
