// Stand-in for UnityEngine.PlayerPrefs (Unity's engine, not served by any registry): the values are
// kept in a file under the persistent data path, written on every change.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Keeps ints, floats and strings in three dictionaries, loaded lazily from a JSON file. Each
	/// setter rewrites the whole file at once, unlike Unity, which writes to disk on quit or when
	/// Save is called.
	/// </summary>
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
		}

		static Store store;

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
		}

		static Store Values
		{
			get
			{
				if (store == null)
				{
					store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
				}
				return store;
			}
		}

		internal static void Reload()
		{
			store = null;
		}

		internal static void Save()
		{
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values.Ints.TryGetValue(key, out var v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values.Ints[key] = value;
			Save();
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			return Values.Floats.TryGetValue(key, out var v) ? v : defaultValue;
		}

		public static void SetFloat(string key, float value)
		{
			Values.Floats[key] = value;
			Save();
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Values.Strings.TryGetValue(key, out var v) ? v : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Values.Strings[key] = value;
			Save();
		}
	}
}
