// Stand-in for NGUI's Localization (an outside library, not served by any registry): the texts of
// each language, read from the "Localization" CSV resource (first row "KEY,English,French,...",
// then one row per key); the chosen language is kept in PlayerPrefs under "Language".
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	static string[] languages;
	static Dictionary<string, string[]> texts;

	// The column of the language in use: the saved one, else English, else the first.
	static int column
	{
		get { return System.Math.Max(0, System.Array.IndexOf(languages, PlayerPrefs.GetString("Language", "English"))); }
	}

	// The languages of the file, or null when there is no file.
	public static string[] knownLanguages
	{
		get
		{
			Load();
			return languages;
		}
	}

	// The language in use; one the file lacks is not taken.
	public static string language
	{
		get
		{
			Load();
			return languages == null ? PlayerPrefs.GetString("Language", "English") : languages[column];
		}
		set
		{
			Load();
			if (languages != null && System.Array.IndexOf(languages, value) >= 0)
			{
				PlayerPrefs.SetString("Language", value);
			}
		}
	}

	// The key's text in the language in use, or the key itself when the file has none.
	public static string Get(string key)
	{
		Load();
		return texts != null && texts.TryGetValue(key, out var row) && column < row.Length ? row[column] : key;
	}

	static void Load()
	{
		if (texts != null)
		{
			return;
		}
		var asset = Resources.Load<TextAsset>("Localization");
		if (asset == null)
		{
			return;
		}
		var rows = ReadCsv(asset.text);
		if (rows.Count == 0 || rows[0].Count < 2)
		{
			return;
		}
		languages = rows[0].GetRange(1, rows[0].Count - 1).ToArray();
		texts = new Dictionary<string, string[]>();
		for (int r = 1; r < rows.Count; r++)
		{
			if (rows[r].Count > 1 && rows[r][0].Length > 0)
			{
				texts[rows[r][0]] = rows[r].GetRange(1, rows[r].Count - 1).ConvertAll(t => t.Replace("\\n", "\n")).ToArray();
			}
		}
	}

	// Rows of fields: commas separate fields; a field in double quotes may hold commas, line breaks
	// and doubled quotes.
	static List<List<string>> ReadCsv(string text)
	{
		var rows = new List<List<string>>();
		var row = new List<string>();
		var field = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (quoted)
			{
				if (c == '"' && i + 1 < text.Length && text[i + 1] == '"')
				{
					field.Append('"');
					i++;
				}
				else if (c == '"')
				{
					quoted = false;
				}
				else
				{
					field.Append(c);
				}
			}
			else if (c == '"')
			{
				quoted = true;
			}
			else if (c == ',')
			{
				row.Add(field.ToString());
				field.Clear();
			}
			else if (c == '\n')
			{
				row.Add(field.ToString());
				field.Clear();
				rows.Add(row);
				row = new List<string>();
			}
			else if (c != '\r')
			{
				field.Append(c);
			}
		}
		if (field.Length > 0 || row.Count > 0)
		{
			row.Add(field.ToString());
			rows.Add(row);
		}
		return rows;
	}
}
