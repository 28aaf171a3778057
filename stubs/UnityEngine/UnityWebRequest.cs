// Stand-in for UnityEngine.Experimental.Networking.UnityWebRequest and its asset-bundle download
// handler (Unity's engine, not served by any registry): a bundle comes from the cache, or else from
// the content server (a folder of this machine, see WWW) over a few frames, and is then cached.
using System.IO;

namespace UnityEngine.Experimental.Networking
{
	public class DownloadHandler
	{
	}

	public sealed class DownloadHandlerAssetBundle : DownloadHandler
	{
		internal AssetBundle bundle;

		public AssetBundle assetBundle
		{
			get { return bundle; }
		}
	}

	public sealed class UnityWebRequest
	{
		readonly string url;
		readonly uint version;
		readonly DownloadHandlerAssetBundle handler = new DownloadHandlerAssetBundle();
		AsyncOperation operation;
		float progress;
		string errorText;

		UnityWebRequest(string url, uint version)
		{
			this.url = url;
			this.version = version;
		}

		public static UnityWebRequest GetAssetBundle(string url, uint version, uint crc)
		{
			return new UnityWebRequest(url, version);
		}

		public bool isDone
		{
			get { return operation != null && operation.isDone; }
		}

		public bool isError
		{
			get { return errorText != null; }
		}

		public string error
		{
			get { return errorText; }
		}

		public float downloadProgress
		{
			get { return progress; }
		}

		public DownloadHandler downloadHandler
		{
			get { return handler; }
		}

		public void Dispose()
		{
		}

		// A quarter of the file a frame; the download fails if the network goes meanwhile.
		public AsyncOperation Send()
		{
			operation = new AsyncOperation();
			string cached = Caching.FileOf(url, (int)version);
			bool fromCache = File.Exists(cached);
			string failure = null;
			byte[] bytes = fromCache ? File.ReadAllBytes(cached) : WWW.Fetch(url, out failure);
			Engine.tickers.Add(() =>
			{
				if (failure == null && !fromCache && WWW.Offline(url))
				{
					failure = "Cannot resolve destination host";
				}
				if (failure == null)
				{
					progress += 0.25f;
					if (progress < 1f)
					{
						return true;
					}
					handler.bundle = AssetBundle.Open(url.Substring(url.LastIndexOf('/') + 1), bytes);
					if (handler.bundle == null)
					{
						failure = "Unable to read data";
					}
					else if (!fromCache)
					{
						Directory.CreateDirectory(Path.GetDirectoryName(cached));
						File.WriteAllBytes(cached, bytes);
					}
				}
				errorText = failure;
				operation.done = true;
				return false;
			});
			return operation;
		}
	}
}
