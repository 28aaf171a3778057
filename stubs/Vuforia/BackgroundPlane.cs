// Stand-in for Vuforia's video background (an outside library, not served by any registry): the
// plane shows the device camera's picture to the cameras that see its layer.
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Vuforia
{
	// The picture is CameraDevice.Instance.Picture, given by a test. The renderer draws no meshes,
	// so each frame the picture is copied into the target texture of every camera whose culling
	// mask holds an active plane's layer, as that camera's drawing of the plane would.
	public class BackgroundPlaneAbstractBehaviour : MonoBehaviour
	{
		static BackgroundPlaneAbstractBehaviour()
		{
			// Drawn after the cameras have cleared their targets: the camera stand-in registers
			// its rendering first.
			RuntimeHelpers.RunClassConstructor(typeof(Camera).TypeHandle);
			Engine.RenderStep += Draw;
		}

		static void Draw()
		{
			var picture = CameraDevice.Instance.Picture;
			if (picture == null)
			{
				return;
			}
			var planes = FindObjectsOfType(typeof(BackgroundPlaneAbstractBehaviour)).Cast<BackgroundPlaneAbstractBehaviour>()
				.Where(p => p.isActiveAndEnabled).ToArray();
			foreach (var camera in Camera.allCameras)
			{
				if (camera.targetTexture != null && planes.Any(p => (camera.cullingMask & (1 << p.gameObject.layer)) != 0))
				{
					Graphics.Blit(picture, camera.targetTexture);
				}
			}
		}
	}
}
