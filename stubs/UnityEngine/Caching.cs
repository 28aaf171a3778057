// Stand-in for UnityEngine.Caching (Unity's engine, not served by any registry): downloaded bundles
// are kept as files under the app's data folder, by file name and version, so they outlast a restart.
using System.IO;

namespace UnityEngine
{
	public static class Caching
	{
		public static bool ready
		{
			get { return true; }
		}

		// As in Unity, the domain and the path of the URL do not count, only its file name.
		internal static string FileOf(string url, int version)
		{
			return Path.Combine(Engine.DataPath, "UnityCache", url.Substring(url.LastIndexOf('/') + 1) + "@" + version);
		}

		public static bool IsVersionCached(string url, int version)
		{
			return File.Exists(FileOf(url, version));
		}

		public static bool CleanCache()
		{
			string folder = Path.Combine(Engine.DataPath, "UnityCache");
			if (Directory.Exists(folder))
			{
				Directory.Delete(folder, true);
			}
			return true;
		}
	}
}
