// Stand-in for UnityEngine.Application, Screen, SystemInfo, QualitySettings and their enums (Unity's
// engine, not served by any registry): the build and the device answer from Engine's settings;
// addresses opened and levels loaded are recorded in Engine, since no browser or scene is here.
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public enum SystemLanguage
	{
		Chinese = 6,
		Danish = 8,
		Dutch = 9,
		English = 10,
		French = 14,
		German = 15,
		Italian = 21,
		Japanese = 22,
		Norwegian = 25,
		Polish = 26,
		Russian = 30,
		Spanish = 34,
		Swedish = 35,
		Unknown = 42
	}

	public static class Application
	{
		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.Android; }
		}

		public static bool isPlaying
		{
			get { return true; }
		}

		public static string bundleIdentifier
		{
			get { return Engine.BundleIdentifier; }
		}

		public static string productName
		{
			get { return Engine.ProductName; }
		}

		public static string version
		{
			get { return Engine.Version; }
		}

		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(Engine.DataPath);
				return Engine.DataPath;
			}
		}

		// On Android the streaming assets sit inside the package file.
		public static string streamingAssetsPath
		{
			get { return "jar:file://" + Engine.PackageFile + "!/assets"; }
		}

		public static SystemLanguage systemLanguage
		{
			get { return Engine.Language; }
		}

		public static NetworkReachability internetReachability
		{
			get { return Engine.Reachability; }
		}

		public static int targetFrameRate { get; set; } = -1;

		public static bool isLoadingLevel
		{
			get { return loading != null && !loading.isDone; }
		}

		static AsyncOperation loading;

		public static void OpenURL(string url)
		{
			Engine.OpenedUrls.Add(url);
		}

		public static void Quit()
		{
			Engine.Quit = true;
		}

		public static void LoadLevel(string name)
		{
			Loaded(name);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			return LoadAsync(name);
		}

		public static AsyncOperation LoadLevelAsync(int index)
		{
			return LoadAsync(index.ToString());
		}

		internal static void Loaded(string level)
		{
			Engine.LoadedLevels.Add(level);
			Time.levelLoadTime = Time.time;
		}

		// The scene is not written, so the load only takes a few frames and is recorded.
		internal static AsyncOperation LoadAsync(string level)
		{
			var op = new AsyncOperation();
			loading = op;
			Engine.tickers.Add(() =>
			{
				op.progressValue += 0.3f;
				if (op.progressValue < 0.9f)
				{
					return true;
				}
				Loaded(level);
				op.done = true;
				return false;
			});
			return op;
		}
	}

	public static class Screen
	{
		public static int width
		{
			get { return Engine.ScreenWidth; }
		}

		public static int height
		{
			get { return Engine.ScreenHeight; }
		}
	}

	public static class SystemInfo
	{
		public static int systemMemorySize
		{
			get { return Engine.SystemMemorySize; }
		}

		public static int graphicsMemorySize
		{
			get { return 512; }
		}

		public static string graphicsDeviceName
		{
			get { return "Stand-in GPU"; }
		}

		public static string graphicsDeviceVendor
		{
			get { return "Stand-in"; }
		}
	}

	public static class QualitySettings
	{
		public static int masterTextureLimit { get; set; }
	}
}
