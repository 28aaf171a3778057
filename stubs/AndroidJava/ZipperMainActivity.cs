// Stand-in for the app's Java zipper, com.nanuinteractive.zipper.MainActivity (shipped in the
// package): extracts a folder of the package file into the data folder over frames, with progress.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine;

namespace com.nanuinteractive.zipper
{
	internal static class MainActivity
	{
		static float progress;

		// Each entry whose name starts with entryPrefix lands at destDir + outPrefix + its name after
		// the prefix's folder: "assets/QCAR/a.xml" with ("assets/QCAR/", "QCAR/") at destDir +
		// "QCAR/a.xml"; "assets/Bundles/b" with ("assets/Bundles/b", "") at destDir + "b".
		internal static void unzip(string obbPath, string destDir, string entryPrefix, string outPrefix)
		{
			var zip = ZipFile.OpenRead(obbPath);
			var entries = zip.Entries.Where(e => e.FullName.StartsWith(entryPrefix) && e.Name != "").ToList();
			int folder = entryPrefix.LastIndexOf('/') + 1;
			int done = 0;
			progress = 0f;
			Engine.tickers.Add(() =>
			{
				foreach (var entry in entries.Skip(done).Take(8))
				{
					string path = destDir + outPrefix + entry.FullName.Substring(folder);
					Directory.CreateDirectory(Path.GetDirectoryName(path));
					entry.ExtractToFile(path, true);
				}
				done = Math.Min(done + 8, entries.Count);
				progress = entries.Count == 0 ? 1f : (float)done / entries.Count;
				if (done < entries.Count)
				{
					return true;
				}
				zip.Dispose();
				return false;
			});
		}

		internal static float GetProgress()
		{
			return progress;
		}
	}
}
