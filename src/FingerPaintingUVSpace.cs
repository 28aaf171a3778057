using UnityEngine;

public partial class FingerPainting
{
	/// <summary>
	/// Maps a screen point through the UI camera onto the canvas: paintingUVSpaceTransform's local
	/// x and y are the canvas's u and v, from 0 to 1. False when the point is off the canvas.
	/// </summary>
	bool ScreenToUVSpace(Vector2 screenPos, out Vector2 uv)
	{
		Vector3 world = uiCamera.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, 0.0f));
		Vector3 local = paintingUVSpaceTransform.InverseTransformPoint(world);
		uv = new Vector2(local.x, local.y);
		return uv.x >= 0.0f && uv.x <= 1.0f && uv.y >= 0.0f && uv.y <= 1.0f;
	}
}
