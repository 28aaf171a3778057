/*
 * Makes touching empty background spawn a new sticker of the manager's current type. A drag hands
 * its gesture to the new sticker so it follows the finger. A tap places the sticker once and drops
 * it again if it missed every surface.
 */
using UnityEngine;

public class GeometryStickerBackgroundPlane : MonoBehaviour
{
	private GeometryStickerManager gm;

	private void Start()
	{
		// Uses the first active GeometryStickerManager found; an empty result makes the index
		// throw.
		this.gm = NGUITools.FindActive<GeometryStickerManager>()[0];
	}

	private void OnDrag(DragGesture gesture)
	{
		Debug.Log("Background plane: Drag gesture detected");
		GameObject sticker = this.gm.AddSticker();
		// Points the gesture's start selection at the new sticker instead of this plane.
		gesture.StartSelection = sticker;
		sticker.GetComponent<GeometrySticker>().PickupDragFromSpawnPlane(gesture);
	}

	private void OnTap(TapGesture gesture)
	{
		Debug.Log("Background plane: Drag gesture detected");
		GameObject sticker = this.gm.AddSticker();
		gesture.StartSelection = sticker;
		sticker.GetComponent<GeometrySticker>().UpdatePosition(gesture);
		sticker.GetComponent<GeometrySticker>().ScheduleDestroyIfNotLocked();
	}
}
