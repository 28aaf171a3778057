// Stand-in for UnityEngine.WebCamTexture and WebCamDevice (Unity's engine, not served by any registry):
// a device with a back and a front camera, whose frames are blank, of the size asked for.
namespace UnityEngine
{
	public struct WebCamDevice
	{
		public string name { get; internal set; }
		public bool isFrontFacing { get; internal set; }
	}

	public class WebCamTexture : Texture
	{
		public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight) : base(requestedWidth, requestedHeight)
		{
			hasAlpha = false;
		}

		public static WebCamDevice[] devices
		{
			get
			{
				return new[]
				{
					new WebCamDevice { name = "Camera 0", isFrontFacing = false },
					new WebCamDevice { name = "Camera 1", isFrontFacing = true }
				};
			}
		}

		public bool isPlaying { get; private set; }

		// The frames come upright.
		public int videoRotationAngle
		{
			get { return 0; }
		}

		public void Play()
		{
			isPlaying = true;
		}

		public void Pause()
		{
			isPlaying = false;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}
}
