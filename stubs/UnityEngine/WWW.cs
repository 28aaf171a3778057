// Stand-in for UnityEngine.WWW (Unity's engine, not served by any registry): reads file:// URLs,
// and jar:file:// URLs inside the package as Android does. The content server is a folder of this
// machine; no other address is reached.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public sealed class WWW : CustomYieldInstruction, IDisposable
	{
		readonly byte[] data;
		readonly string errorText;

		// A local file is read at once, so the request is done when made.
		public WWW(string url)
		{
			data = Fetch(url, out errorText);
		}

		public override bool keepWaiting
		{
			get { return false; }
		}

		public bool isDone
		{
			get { return true; }
		}

		public string error
		{
			get { return errorText; }
		}

		public byte[] bytes
		{
			get { return data ?? new byte[0]; }
		}

		public Texture2D texture
		{
			get { return Decode(); }
		}

		public Texture2D textureNonReadable
		{
			get { return Decode(); }
		}

		Texture2D Decode()
		{
			if (data == null)
			{
				return null;
			}
			var texture = new Texture2D(2, 2);
			texture.LoadImage(data);
			return texture;
		}

		public void LoadImageIntoTexture(Texture2D texture)
		{
			texture.LoadImage(bytes);
		}

		public void Dispose()
		{
		}

		// True when the network is off and the URL is not on the device: files under the app's data
		// folder and inside the package are, any other folder stands for the content server.
		internal static bool Offline(string url)
		{
			return Engine.Reachability == NetworkReachability.NotReachable && !url.StartsWith("jar:file://")
				&& !(url.StartsWith("file://") && !Path.GetRelativePath(Engine.DataPath, url.Substring(7)).StartsWith(".."));
		}

		// The bytes at the URL, or null and Unity's error text.
		internal static byte[] Fetch(string url, out string error)
		{
			error = null;
			if (Offline(url))
			{
				error = "Cannot resolve destination host";
				return null;
			}
			try
			{
				if (url.StartsWith("file://"))
				{
					return File.ReadAllBytes(url.Substring(7));
				}
				int split = url.IndexOf("!/");
				if (url.StartsWith("jar:file://") && split > 0)
				{
					using (var zip = ZipFile.OpenRead(url.Substring(11, split - 11)))
					{
						var entry = zip.GetEntry(url.Substring(split + 2));
						if (entry != null)
						{
							using (var stream = entry.Open())
							using (var memory = new MemoryStream())
							{
								stream.CopyTo(memory);
								return memory.ToArray();
							}
						}
						error = "Not Found";
						return null;
					}
				}
				error = "Cannot connect to destination host";
			}
			catch (IOException)
			{
				error = "Not Found";
			}
			return null;
		}
	}
}
