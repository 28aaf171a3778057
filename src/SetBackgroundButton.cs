/*
 * On click, sets the painting material's _BackgroundTex to this button's texture.
 */
using UnityEngine;

public class SetBackgroundButton : MonoBehaviour
{
	public Texture background;

	void OnClick()
	{
		FingerPainting.instance.GetComponent<Renderer>().material.SetTexture( "_BackgroundTex" , background );
	}

}
