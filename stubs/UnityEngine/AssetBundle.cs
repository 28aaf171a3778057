// Stand-in for UnityEngine.AssetBundle and AssetBundleRequest (Unity's engine, not served by any
// registry): a bundle file is a zip archive of named files; prefabs, which are not files, the host puts in.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	public sealed class AssetBundleRequest : AsyncOperation
	{
		internal Object assetField;

		public Object asset
		{
			get { return assetField; }
		}
	}

	public sealed class AssetBundle : Object
	{
		// The host's objects, by the file name of their bundle and then by asset name.
		static readonly Dictionary<string, Dictionary<string, Object>> added = new Dictionary<string, Dictionary<string, Object>>(StringComparer.OrdinalIgnoreCase);
		readonly ZipArchive zip;
		readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		AssetBundle(string name, ZipArchive zip)
		{
			this.name = name;
			this.zip = zip;
		}

		// Host-side: puts an object (a prefab built in code) into the bundle file of that name. It
		// stands for the file's content, so it is not a loaded asset and a new world (Engine.Reset)
		// keeps it; each load of the bundle makes its own copy.
		public static void AddAsset(string bundleName, string assetName, Object asset)
		{
			Engine.MakeAsset(asset);
			Engine.assets.Remove(asset);
			if (!added.TryGetValue(bundleName, out var assets))
			{
				added[bundleName] = assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
			}
			assets[assetName] = asset;
		}

		// The bundle in downloaded bytes, named after its file; null when they are not a bundle.
		internal static AssetBundle Open(string name, byte[] bytes)
		{
			try
			{
				return Engine.MakeAsset(new AssetBundle(name, new ZipArchive(new MemoryStream(bytes))));
			}
			catch (InvalidDataException)
			{
				return null;
			}
		}

		// What a file becomes: a picture a Texture2D, anything else a TextAsset.
		internal static Type TypeOf(string file)
		{
			string ext = Path.GetExtension(file).ToLowerInvariant();
			return ext == ".png" || ext == ".jpg" || ext == ".jpeg" ? typeof(Texture2D) : typeof(TextAsset);
		}

		internal static Object Make(string file, byte[] bytes)
		{
			Object obj;
			if (TypeOf(file) == typeof(Texture2D))
			{
				var texture = new Texture2D(2, 2);
				texture.LoadImage(bytes);
				obj = texture;
			}
			else
			{
				obj = new TextAsset(bytes);
			}
			obj.name = Path.GetFileNameWithoutExtension(file);
			return Engine.MakeAsset(obj);
		}

		// The names of the file's entries and of the host's objects, with the type each loads as.
		IEnumerable<KeyValuePair<string, Type>> Names()
		{
			foreach (var entry in zip.Entries.Where(e => e.Name != ""))
			{
				yield return new KeyValuePair<string, Type>(entry.FullName, TypeOf(entry.FullName));
			}
			if (added.TryGetValue(name, out var assets))
			{
				foreach (var pair in assets)
				{
					yield return new KeyValuePair<string, Type>(pair.Key, pair.Value.GetType());
				}
			}
		}

		// A loaded asset stays the same object until the bundle is unloaded.
		Object Load(string key)
		{
			if (loaded.TryGetValue(key, out var obj) && obj != null)
			{
				return obj;
			}
			var entry = zip.GetEntry(key);
			if (entry != null)
			{
				using (var stream = entry.Open())
				using (var memory = new MemoryStream())
				{
					stream.CopyTo(memory);
					obj = Make(key, memory.ToArray());
				}
			}
			else
			{
				obj = Copy(added[name][key]);
			}
			loaded[key] = obj;
			return obj;
		}

		// A copy of the host's object, made without waking its scripts, as a prefab is loaded.
		static Object Copy(Object original)
		{
			var go = original as GameObject;
			bool active = go != null && go.activeSelf;
			go?.SetActive(false);
			var copy = Instantiate(original);
			go?.SetActive(active);
			copy.name = original.name;
			Engine.MakeAsset(copy);
			(copy as GameObject)?.SetActive(active);
			return copy;
		}

		// Unity's names: the full name, or the file name without folder or extension, in any case.
		Object Find(string assetName, Type type)
		{
			string key = Names().FirstOrDefault(n => type.IsAssignableFrom(n.Value)
				&& (string.Equals(n.Key, assetName, StringComparison.OrdinalIgnoreCase)
					|| string.Equals(Path.GetFileNameWithoutExtension(n.Key), assetName, StringComparison.OrdinalIgnoreCase))).Key;
			return key == null ? null : Load(key);
		}

		public Object LoadAsset(string name)
		{
			return Find(name, typeof(Object));
		}

		public T LoadAsset<T>(string name) where T : Object
		{
			return (T)Find(name, typeof(T));
		}

		public AssetBundleRequest LoadAssetAsync(string name, Type type)
		{
			return new AssetBundleRequest { assetField = Find(name, type), done = true };
		}

		public Object[] LoadAllAssets()
		{
			return Names().Select(n => Load(n.Key)).ToArray();
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
			{
				foreach (var obj in loaded.Values)
				{
					DestroyImmediate(obj);
				}
			}
			DestroyNow();
		}

		internal override void DestroyNow()
		{
			zip.Dispose();
			base.DestroyNow();
		}
	}
}
