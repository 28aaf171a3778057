/*
 * On click, sets the shared FingerPainting instance's brush size scale to this button's value.
 */
using UnityEngine;

public class SetBrushSize : MonoBehaviour
{
	public float brushScale;

	void OnClick()
	{
		FingerPainting.instance.currentBrushSizeScale = brushScale;
	}

}
