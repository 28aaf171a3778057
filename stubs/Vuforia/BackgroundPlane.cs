// Stand-in for Vuforia's video background (an outside library, not served by any registry): the
// plane shows the device camera's picture to the cameras that see its layer.
using System.Linq;
using UnityEngine;

namespace Vuforia
{
	// The picture is CameraDevice.Instance.Picture, given by a test. The renderer draws no meshes,
	// so a camera whose culling mask holds an active plane's layer gets the picture copied into
	// what it renders, as its drawing of the plane would.
	public class BackgroundPlaneAbstractBehaviour : MonoBehaviour
	{
		static BackgroundPlaneAbstractBehaviour()
		{
			Camera.Drawing += Draw;
		}

		static void Draw(Camera camera)
		{
			var picture = CameraDevice.Instance.Picture;
			if (picture != null && RenderTexture.active != null && FindObjectsOfType(typeof(BackgroundPlaneAbstractBehaviour)).Cast<BackgroundPlaneAbstractBehaviour>()
				.Any(p => p.isActiveAndEnabled && (camera.cullingMask & (1 << p.gameObject.layer)) != 0))
			{
				Graphics.Blit(picture, RenderTexture.active);
			}
		}
	}
}
