/*
 * On click, writes this button's flag into the static GalleniaOrCnPState.isGalleniaMode.
 */
using UnityEngine;

public class SetGalleniaStateOnClick : MonoBehaviour
{

	public bool isGallenia;

	void OnClick()
	{

		GalleniaOrCnPState.isGalleniaMode = isGallenia;
	}

}
