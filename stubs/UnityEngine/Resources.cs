// Stand-in for UnityEngine.Resources (Unity's engine, not served by any registry): the project's
// Resources folders ship beside the program, in Resources/ of its folder; prefabs, which are not
// files, the host puts in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] textFiles = { ".txt", ".csv", ".bytes", ".xml", ".json" };
		static readonly Dictionary<string, Object> objects = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

		// Host-side: an object (a prefab built in code) at that path. It ships with the program, so it
		// is not a loaded asset and a new world (Engine.Reset) keeps it.
		public static void Add(string path, Object obj)
		{
			Engine.MakeAsset(obj);
			Engine.assets.Remove(obj);
			objects[path] = obj;
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		// A path loads as the same object until a new world frees it; missing gives null.
		static Object Load(string path, Type type)
		{
			if (objects.TryGetValue(path, out var obj) && obj != null && type.IsInstanceOfType(obj))
			{
				return obj;
			}
			var folder = new DirectoryInfo(Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path)));
			if (!folder.Exists)
			{
				return null;
			}
			var file = folder.GetFiles(Path.GetFileName(path) + ".*", new EnumerationOptions { MatchCasing = MatchCasing.CaseInsensitive })
				.FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f.Name), Path.GetFileName(path), StringComparison.OrdinalIgnoreCase)
					&& type.IsAssignableFrom(AssetBundle.TypeOf(f.Name))
					&& (AssetBundle.TypeOf(f.Name) == typeof(Texture2D) || textFiles.Contains(f.Extension.ToLowerInvariant())));
			if (file == null)
			{
				return null;
			}
			return objects[path] = AssetBundle.Make(file.Name, File.ReadAllBytes(file.FullName));
		}

		// In Unity these only free memory: the objects stay usable, so nothing changes here.
		public static void UnloadAsset(Object assetToUnload)
		{
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation { done = true };
		}
	}
}
