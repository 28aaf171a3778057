/*
 * Clicking makes this button's sticker id the manager's current sticker.
 */
using UnityEngine;

public class SpawnSnowmanStickerButton : MonoBehaviour {

	public GeometrySticker.GeometryStickerId geometryStickerId;

	void OnClick() {
		GeometryStickerManager.instance.currentSticker = geometryStickerId;
	}
}
