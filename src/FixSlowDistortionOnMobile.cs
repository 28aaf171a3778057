/*
 * Image effect that copies the camera's source image unchanged to the destination.
 */
using UnityEngine;

public class FixSlowDistortionOnMobile : MonoBehaviour
{
	public FixSlowDistortionOnMobile()
	{
	}

	void OnRenderImage(RenderTexture src, RenderTexture dest)
	{
		Graphics.Blit(src, dest);
	}
}
