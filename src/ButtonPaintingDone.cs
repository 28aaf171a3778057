/*
 * Forwards clicks to the shared FingerPainting instance, but ignores them until the wand progress
 * bar reaches 1.0.
 */
using UnityEngine;

public class ButtonPaintingDone : NGUISwitchMenu {

	public FingerPainting fingerPainting;

	public override void OnClick() {
		if (GetComponent<MagicWandProgressBar>().currentValue < 1.0f) { return; }
		FingerPainting.instance.OnClickMagic(this);
	}
}
